/*
 * Reads identity and firmware information from a device over a stream and exposes it as
 * change-notifying properties for data binding. ReadDeviceVersion builds a TransferHelper,
 * shortens its command timeout and clears earlier results. It then selects the NW device, reads
 * its serial and pointer list, decides from the software identifier whether NW sits in its
 * bootloader, and reads the basis pointer list. Only when NW is not in its bootloader does it read
 * a version block from flash and format its number, name and date. ReadSerial repeats just the
 * serial step and touches no properties.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using AlneZo.Transfer;
using System.Runtime.InteropServices;

namespace OneU3Prog.Transfer
{
  public class DeviceVersionHelper : INotifyPropertyChanged
    {

     #region Version Structure  
        /// <summary>
        /// Packed layout with no padding: 4 number bytes, then 21 name bytes, then 21 date bytes,
        /// 46 bytes in all when marshalled; each array must hold exactly its SizeConst length to
        /// marshal.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct T_Version
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] nummer;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
            public byte[] name;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
            public byte[] date;

        };
#endregion


        bool _ReceivedFirmwareVersion;
        String _DeviceVersionString = "";
        String _DeviceNameString = "";
        String _DeviceVersionDate = "";
        String _DeviceSerial = "";
        String _ErrorString;
        bool _NW_At_Bootloader = false;
        bool _BASIS_At_Bootloader = false;
        bool _BASIS_Connected = false;
        /// <summary>
        /// Filled by ReadDeviceVersion through an out argument and reset to default when the NW
        /// device cannot be selected.
        /// </summary>
        IntelHexComm.Structures.PointerList_NW _PointerList_NW = default;
        #region Eigenschaften
        /// <summary>
        /// Like the other setters below except PointerList_NW, this returns early on an equal
        /// value, so PropertyChanged fires only on a real change.
        /// </summary>
        public string DeviceVersionString
        {
            get { return this._DeviceVersionString; }
            set
            {
                if (value == this._DeviceVersionString)
                    return;
                this._DeviceVersionString = value;

                this.OnPropertyChanged("DeviceVersionString");
            }
        }
        public string DeviceNameString
        {
            get { return this._DeviceNameString; }
            set
            {
                if (value == this._DeviceNameString)
                    return;
                this._DeviceNameString = value;

                this.OnPropertyChanged("DeviceNameString");
            }
        }
        public string DeviceVersionDate
        {
            get { return this._DeviceVersionDate; }
            set
            {
                if (value == this._DeviceVersionDate)
                    return;
                this._DeviceVersionDate = value;

                this.OnPropertyChanged("DeviceVersionDate");
            }
        }
        public string DeviceSerial
        {
            get { return this._DeviceSerial; }
            set
            {
                if (value == this._DeviceSerial)
                    return;
                this._DeviceSerial = value;

                this.OnPropertyChanged("DeviceSerial");
            }
        }
        /// <summary>
        /// Browsable(false) hides this status flag from property grids while still raising change
        /// notifications.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ReceivedFirmwareVersion
        {
            get { return this._ReceivedFirmwareVersion; }
            set
            {
                if (value == this._ReceivedFirmwareVersion)
                    return;
                this._ReceivedFirmwareVersion = value;

                this.OnPropertyChanged("ReceivedFirmwareVersion");
            }
        }
        [System.ComponentModel.Browsable(false)]
        public string ErrorString
        {
            get { return this._ErrorString; }
            set
            {
                if (value == this._ErrorString)
                    return;
                this._ErrorString = value;

                this.OnPropertyChanged("ErrorString");
            }
        }
        [System.ComponentModel.Browsable(false)]
        public bool NW_At_Bootloader
        {
            get { return this._NW_At_Bootloader; }
            set
            {
                if (value == this._NW_At_Bootloader)
                    return;
                this._NW_At_Bootloader = value;

                this.OnPropertyChanged("NW_At_Bootloader");
            }
        }
        [System.ComponentModel.Browsable(false)]
        public bool BASIS_At_Bootloader
        {
            get { return this._BASIS_At_Bootloader; }
            set
            {
                if (value == this._BASIS_At_Bootloader)
                    return;
                this._BASIS_At_Bootloader = value;

                this.OnPropertyChanged("BASIS_At_Bootloader");
            }
        }
        [System.ComponentModel.Browsable(false)]
        public bool BASIS_Connected
        {
            get { return this._BASIS_Connected; }
            set
            {
                if (value == this._BASIS_Connected)
                    return;
                this._BASIS_Connected = value;

                this.OnPropertyChanged("BASIS_Connected");
            }
        }
        /// <summary>
        /// Unlike the other properties, this setter has no equality check, so every assignment
        /// raises PropertyChanged.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IntelHexComm.Structures.PointerList_NW PointerList_NW
        {
            get { return this._PointerList_NW; }
            set 
            {
                this._PointerList_NW = value;
                this.OnPropertyChanged("PointerList_NW");
            }

        }
        #endregion
        #region Methoden

        /// <summary>
        /// Returns true only when NW is out of its bootloader and a full version block was read;
        /// the created TransferHelper is handed back to the caller through the out parameter.
        /// </summary>
        public bool ReadDeviceVersion(System.IO.Stream stream, MainWindow _mainWindow,out TransferHelper transfer)
        {
            transfer = new TransferHelper(stream, _mainWindow);
            // The caller's timeout is saved here and put back just before Close at the end of the
            // normal path.
            int port_timeout = transfer.IhexCommandLayer.Timeout;
            transfer.IhexCommandLayer.Timeout = 1;
            // Drops bytes already waiting in the receive buffer so they are not taken as replies
            // to the commands below.
            transfer.IhexCommandLayer.FlushReceiveBuffer();
            
            // Reset clears the strings and the NW and version flags, but BASIS_Connected and
            // BASIS_At_Bootloader keep whatever an earlier call left.
            this.Reset();
            if (!transfer.SwitchToDevice((byte)MainWindow.Device.NW))
            {//Geräteversion lesen
                this._PointerList_NW = default;
                this.ErrorString = Properties.Resources.ReadDeviceInfo_Error;
                return false;
            }
            byte[] ident_buffer;//return-werte
            // A failed serial read is not treated as an error; DeviceSerial just stays empty and
            // reading continues.
            if (transfer.ReadREADSERIAL_NW(out ident_buffer))
            {
                // Each byte becomes four characters such as "0x1F" plus a separator, hence five
                // per byte; bytes {0x12, 0xAB} give "0x12;0xAB" with no trailing semicolon.
                StringBuilder build = new StringBuilder((int)ident_buffer.Length*5);
                for (int i = 0; i < (int)ident_buffer.Length; i++)
                {
                    byte btmp = ident_buffer[i];
                    build.AppendFormat("0x{0:X2}", btmp);
                    if(i<(int)ident_buffer.Length-1)
                    build.Append(";");
                }
                this.DeviceSerial = build.ToString();
 
            }
            // ReadPtrList_NW writes straight into the backing field, so the PointerList_NW change
            // notification does not fire here.
            if (!transfer.ReadPtrList_NW(out this._PointerList_NW))
            {//FW_Type Name
                ErrorString = Properties.Resources.ReadDeviceInfo_Error;

                return false;
            }
            // The identifier bytes are decoded as ASCII and NULs and spaces are trimmed from both
            // ends before the prefix test.
            System.String deviceVar = System.Text.ASCIIEncoding.ASCII.GetString(this._PointerList_NW.SwKennung);
            System.String BasisBootloaderDES = deviceVar.Trim(new char[2] { '\0', ' ' });
            // The prefix test ignores case, so "1u3" also marks NW as being in its bootloader.
            if (BasisBootloaderDES.StartsWith("1U3", true, CultureInfo.InvariantCulture))
            {//Smart Firmware
                this.NW_At_Bootloader = true;
            }
            else
            {
                this.NW_At_Bootloader = false;
            }
            // NW is selected again before the basis read; if that fails, the pointer list just
            // read is discarded.
            if (!transfer.SwitchToDevice((byte)MainWindow.Device.NW))
            {
                this._PointerList_NW = default;
                ErrorString = Properties.Resources.ReadDeviceInfo_Error;

                return false;
            }
            IntelHexComm.Structures.PointerList_Basis basis_pointers;
            bool basis_connected;
            // When the read fails, a true basis_connected sets BASIS_Connected, and otherwise only
            // BASIS_At_Bootloader is cleared; BASIS_Connected is never set false in this method.
            if (!transfer.ReadPtrList_Basis(out basis_pointers, out basis_connected))
            {//Basis Info
                if (basis_connected)
                {
                    this.BASIS_Connected = true;
                }
                else
                {
                    this.BASIS_At_Bootloader = false;
                }
 
            }
            else
            {
                System.String basisVar = System.Text.ASCIIEncoding.ASCII.GetString(basis_pointers.Device);
                System.String BasisIdent = basisVar.Trim(new char[2] { '\0', ' ' });
                // A basis device name starting with "OneU3" (any case) counts as running firmware;
                // any other name counts as bootloader.
                if (BasisIdent.StartsWith("OneU3", true, CultureInfo.InvariantCulture))
                {
                    this.BASIS_At_Bootloader = false;
                }
                else
                {
                    this.BASIS_At_Bootloader = true;
                }
            }
            // In bootloader mode no version block is read, so ReceivedFirmwareVersion is false and
            // the method returns false.
            if (!this.NW_At_Bootloader)
            {
                // If startup fails, the method returns false without setting ErrorString.
                if (transfer.StartupCommunication())
                {//Version
                    // The request length is the marshalled size of the version structure, read
                    // from flash address 0x100.
                    UInt32 to_read = (UInt32)Marshal.SizeOf(typeof(IntelHexComm.Structures.T_Version));
                    byte[] loader_read_buffer;
                    int read_bytes;
                    if (transfer.ReceiveData((uint)0x100, to_read,
                         (byte)IntelHexCodec.MemSelector.FLASH, out loader_read_buffer, out read_bytes))
                    {
                        // After a short read nothing is parsed. ReceivedFirmwareVersion stays
                        // false, but FinishCommunication still runs.
                        if (read_bytes >= (long)(ulong)to_read)
                        {
                            IntelHexComm.Structures.T_Version flash_version = Sylelia.Utils.buffer_to_struct<IntelHexComm.Structures.T_Version>(loader_read_buffer);

                            // Bytes are printed in decimal and in the order 2, 1, 0, 3; nummer {3,
                            // 2, 1, 7} gives "1:2.3-7".
                            this.DeviceVersionString = String.Format("{0}:{1}.{2}-{3}", flash_version.nummer[2], flash_version.nummer[1], flash_version.nummer[0], flash_version.nummer[3]);

                            this.DeviceNameString = System.Text.ASCIIEncoding.ASCII.GetString(flash_version.name).Trim(new char[2] { '\0', ' ' });

                            this.DeviceVersionDate = System.Text.ASCIIEncoding.ASCII.GetString(flash_version.date).Trim(new char[2] { '\0', ' ' });

                            // Parsing is tried only for text longer than five characters with no
                            // "??" in it; shorter or marked dates are kept as received.
                            if (this.DeviceVersionDate.Length > 5)
                            {
                                if (!this.DeviceVersionDate.Contains("??"))
                                {
                                    // The raw date is parsed with English month and day names,
                                    // whatever the current culture is.
                                    System.Globalization.CultureInfo cul = System.Globalization.CultureInfo.CreateSpecificCulture("en");
                                    if (cul != null)
                                    {
                                        IFormatProvider provider = cul.DateTimeFormat;
                                        try
                                        {
                                            DateTime dt = DateTime.Parse(this.DeviceVersionDate, provider, DateTimeStyles.AssumeLocal);
                                            // On success the date is rewritten with
                                            // DateTime.ToString, so the displayed form follows the
                                            // current culture; on FormatException the raw text
                                            // stays.
                                            this.DeviceVersionDate = dt.ToString();
                                        }
                                        catch (System.FormatException)
                                        {
                                            //nichts machen wenn datum nicht zu übersetzen ist
                                        }
                                    }
                                }
                            }
                            // Set only after the whole block has been parsed, and this flag is the
                            // method's return value.
                            this.ReceivedFirmwareVersion = true;

                        }
                    }
                    else
                    {
                        this.ErrorString = Properties.Resources.ReadDeviceInfo_Error;

                        return false;
                    }
                    // Runs after both a full and a short read, but not when ReceiveData itself
                    // failed.
                    transfer.FinishCommunication();

                }
                else
                {
                    return false;
                }
            }
            else
            {
                this.ReceivedFirmwareVersion = false;
            }

            transfer.IhexCommandLayer.Timeout = port_timeout;
            transfer.Close();
            return this.ReceivedFirmwareVersion;
        }
        /// <summary>
        /// Uses the same "0x..;" format as ReadDeviceVersion but writes only to _result; it neither
        /// resets properties nor changes the timeout, and it returns false with an empty string
        /// when selection or reading fails.
        /// </summary>
        public bool ReadSerial(System.IO.Stream stream, MainWindow _mainWindow,out String _result)
        {

            TransferHelper transfer = new TransferHelper(stream, _mainWindow);
            _result = "";
            if (!transfer.SwitchToDevice((byte)MainWindow.Device.NW))
            {//Geräteversion lesen
            
                return false;
            }
            byte[] ident_buffer;//return-werte
            if (transfer.ReadREADSERIAL_NW(out ident_buffer))
            {
                StringBuilder build = new StringBuilder((int)ident_buffer.Length * 5);
                for (int i = 0; i < (int)ident_buffer.Length; i++)
                {
                    byte btmp = ident_buffer[i];
                    build.AppendFormat("0x{0:X2}", btmp);
                    if (i < (int)ident_buffer.Length - 1)
                        build.Append(";");
                }
                _result = build.ToString();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Leaves ErrorString, PointerList_NW, BASIS_Connected and BASIS_At_Bootloader untouched;
        /// each property it assigns notifies only if its value actually changes.
        /// </summary>
        public void Reset()
        {
            this.DeviceVersionString = "";
            this.DeviceNameString = "";
            this.DeviceVersionDate = "";
            this.DeviceSerial = "";
            this.ReceivedFirmwareVersion = false;
            this.NW_At_Bootloader = false;
        }
        #endregion
        #region Property changed
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first so that an unsubscribe between the null check and
        /// the call cannot invoke null.
        /// </summary>
        protected void OnPropertyChanged(String name)
        {
            var e = PropertyChanged;
            if (e != null)
                e(this, new PropertyChangedEventArgs(name));
        }
        #endregion



    }
}
