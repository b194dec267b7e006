// Stand-in for FTDI's D2XX driver wrapper (FTDIWrapper) and the FTDI device behind it, which
// cannot be had here. It is compiled into the program in place of the driver and holds only the
// members FtdiUsbSerialClient and FtdiUsbStream call. The devices it lists and the bytes they
// send are set by its caller (a test) through AttachedDevices and Device.Send; it has no data of
// its own.
using System.Collections.Generic;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace USBCS
{
    public class FTDIWrapper
    {
        public static class Constants
        {
            // A serial of this length or shorter is not searched for.
            public const int ftNoSerialNumberSearchLength = 0;
            // D2XX FT_FLOW_NONE and FT_EVENT_RXCHAR.
            public const ushort ftFlowOff = 0x0000;
            public const uint ftEventRxChar = 0x00000001;
        }

        public class Exception : System.Exception
        {
        }

        /// <summary>
        /// A device on the stand-in's bus: Send queues bytes for the host to read, Received
        /// collects the bytes the host wrote.
        /// </summary>
        public class Device
        {
            private readonly Queue<byte> toHost = new Queue<byte>();
            private EventWaitHandle rxEvent;

            public Device(string _serial, string _description)
            {
                Serial = _serial;
                Description = _description;
            }

            public string Serial { get; private set; }
            public string Description { get; private set; }
            public List<byte> Received { get; } = new List<byte>();

            public void Send(params byte[] _bytes)
            {
                lock (this)
                {
                    foreach (byte b in _bytes)
                        toHost.Enqueue(b);
                    Notify();
                }
            }

            internal void SetNotification(EventWaitHandle _event)
            {
                lock (this)
                {
                    rxEvent = _event;
                    Notify();
                }
            }

            internal uint Available
            {
                get { lock (this) return (uint)toHost.Count; }
            }

            internal uint Take(byte[] _buffer)
            {
                lock (this)
                {
                    uint n = 0;
                    while (n < _buffer.Length && toHost.Count > 0)
                        _buffer[n++] = toHost.Dequeue();
                    return n;
                }
            }

            private void Notify()
            {
                if (rxEvent != null && toHost.Count > 0)
                    rxEvent.Set();
            }
        }

        public static readonly List<Device> AttachedDevices = new List<Device>();

        private Device opened;

        public bool GetDeviceInfoList(List<UsbDeviceInfo> _list)
        {
            lock (AttachedDevices)
            {
                for (int i = 0; i < AttachedDevices.Count; i++)
                    _list.Add(new UsbDeviceInfo(AttachedDevices[i].Serial, AttachedDevices[i].Description, (uint)i));
            }
            return true;
        }

        public bool IsOpen()
        {
            return opened != null;
        }

        // A device is picked by serial; with an empty serial by description, or the first one
        // when that is empty too.
        public bool OpenByStrings(string _serial, string _description)
        {
            lock (AttachedDevices)
                opened = AttachedDevices.Find(d => _serial.Length > 0 ? d.Serial == _serial : (_description.Length == 0 || d.Description == _description));
            return opened != null;
        }

        public bool ResetDevice() { return IsOpen(); }
        public bool SetUSBParameters(uint _inTransferSize, uint _outTransferSize) { return IsOpen(); }
        public bool SetBaudRate(uint _baudRate) { return IsOpen(); }
        public bool SetDataCharacteristics(byte _dataBits, byte _stopBits, byte _parity) { return IsOpen(); }
        public bool SetFlowControl(ushort _flowControl, byte _xon, byte _xoff) { return IsOpen(); }
        public bool SetDtr() { return IsOpen(); }
        public bool SetRts() { return IsOpen(); }

        public bool Close()
        {
            if (opened != null)
                opened.SetNotification(null);
            opened = null;
            return true;
        }

        public bool SetEventNotification(uint _eventMask, SafeWaitHandle _handle)
        {
            if (opened == null)
                return false;
            EventWaitHandle rxEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            rxEvent.SafeWaitHandle = _handle;
            opened.SetNotification(rxEvent);
            return true;
        }

        public bool GetRxBytesAvailable(out uint _count)
        {
            _count = opened != null ? opened.Available : 0;
            return opened != null;
        }

        public bool Read(byte[] _buffer, out uint _read)
        {
            _read = opened != null ? opened.Take(_buffer) : 0;
            return opened != null;
        }

        public bool Write(byte[] _buffer, out uint _written)
        {
            _written = 0;
            if (opened == null)
                return false;
            lock (opened)
                opened.Received.AddRange(_buffer);
            _written = (uint)_buffer.Length;
            return true;
        }
    }
}
