/*
 * Event data pairing a USB stream, fixed at construction, with a version-info object that handlers
 * may replace.
 */
using System;
using System.IO;

namespace USBCS
{
    public class ReadDeviceInfoEventArgs:EventArgs
    {
        
        public ReadDeviceInfoEventArgs(Stream _usbStream, object _info)
        {
            UsbStream = _usbStream;
            VersionInfo = _info;
        }
        public Stream UsbStream { get; private set; }
        public object VersionInfo { get; set; }

    }
}
