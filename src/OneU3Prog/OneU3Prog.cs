/*
 * Part of MainWindow that holds its nested data types, its enums and a few static helpers. The
 * data types are plain property bags: a device serial paired with its USB info, and a sensor table
 * tied to its file and its sensor. The sensor's name both groups and labels the choices shown for
 * its tables. The helpers work on text and on CAN dictionary entries: one builds a display line
 * for a byte, two split a semicolon list and cut it to at most 25 parts, and two test whether an
 * entry's data, read as one big-endian hex number, exceeds a bound. They share no state and need
 * no call order.
 */
namespace OneU3Prog {
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.IO.Ports;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using MahApps.Metro.Controls;
    using App2;
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : MahApps.Metro.Controls.MetroWindow, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Pairs a device serial with the USB info it was found with; both start as null and
        /// nothing here checks them.
        /// </summary>
        public class MyDeviceInfo {
            
            private string deviceSerialField;
            
            private USBCS.UsbDeviceInfo usbDeviceInfoField;
            
            public string DeviceSerial {
                get {
                    return this.deviceSerialField;
                }
                set {
                    this.deviceSerialField = value;
                }
            }
            
            public USBCS.UsbDeviceInfo UsbDeviceInfo {
                get {
                    return this.usbDeviceInfoField;
                }
                set {
                    this.usbDeviceInfoField = value;
                }
            }
        }
        
        /// <summary>
        /// Ties one sensor table to the file it came from and to the sensor it belongs to;
        /// ParamName stays null while SensorObject is unset, and ToString returns FilePath as it
        /// is.
        /// </summary>
        public class LuftSensTableObjekt {
            
            private SYLELIA.BASIS.TKDLuftSensTable tableField;
            
            private string filePathField;

            private Sensor sensorObjectField;

            public SYLELIA.BASIS.TKDLuftSensTable Table {
                get {
                    return this.tableField;
                }
                set {
                    this.tableField = value;
                }
            }
            
            public string FilePath {
                get {
                    return this.filePathField;
                }
                set {
                    this.filePathField = value;
                }
            }

            public Sensor SensorObject {
                get {
                    return this.sensorObjectField;
                }
                set {
                    this.sensorObjectField = value;
                }
            }

            /// <summary>
            /// Groups the choice buttons of SensorTableWindow: the tables of one sensor exclude
            /// each other.
            /// </summary>
            public string ParamName {
                get {
                    return this.SensorObject == null ? null : this.SensorObject._Value;
                }
            }

            /// <summary>
            /// The choice buttons of SensorTableWindow show the table's file.
            /// </summary>
            public override string ToString() {
                return this.FilePath;
            }
        }

        /// <summary>
        /// A sensor as a number key and a name; because ToString gives _Value, any list bound to
        /// Sensor objects shows the name.
        /// </summary>
        public class Sensor {

            private int _KeyField;

            private string _ValueField;

            public int Key {
                get {
                    return this._KeyField;
                }
                set {
                    this._KeyField = value;
                }
            }

            public string _Value {
                get {
                    return this._ValueField;
                }
                set {
                    this._ValueField = value;
                }
            }

            /// <summary>
            /// The sensor's name, as the sensor choice and the messages show it.
            /// </summary>
            public override string ToString() {
                return this._Value;
            }
        }

        /// <summary>
        /// Builds one display line for the byte at position index. The index and the value each
        /// follow their own resource text, and the value's format string also comes from resources,
        /// so those resource entries decide the whole look of the line.
        /// </summary>
        private static string FormatByteEntry(byte value, int index) {
            object[] parts = new object[] {
                        StringResources.ReadString(3491),
                        index,
                        StringResources.ReadString(3494),
                        value.ToString(StringResources.ReadString(3507))};
            return string.Concat(parts);
        }
        
        private static string[] SplitString(string input) {
            string str = input;
            // Splits only on ';' and keeps empty parts: "a;;b" gives three parts, and an empty
            // input gives one empty string.
            string[] array_of_strings = str.Split(new char[] {
                        ';'});
            return array_of_strings;
        }
        
        private static string[] CheckArraySize(string[] array_of_strings) {
            // Drops everything past the first 25 parts without notice; a shorter array comes back
            // as a new array of the same length.
            return array_of_strings.Take(25).ToArray();
        }
        
        /// <summary>
        /// BitConverter.ToString gives hex pairs joined by hyphens, such as "01-02"; without the
        /// hyphens that text is read as one hex number. Data too long for an Int32 counts as true.
        /// </summary>
        private static bool IsAscii(SYLELIA.NW.TKD_CAN_DICT_ENTRY list) {
            // Bytes keep their array order, so the first byte is the most significant: Data {0x01,
            // 0x02} gives "0102", which reads as 258. Empty Data gives "", which fails the parse,
            // so both checks return true.
            string str = System.BitConverter.ToString(list.Data).Replace("-", "");
            int c = 0;
            // Eight hex digits whose first digit is 8 or above still parse, as a negative Int32,
            // so such data returns false.
            if (Int32.TryParse(str, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out c)) {
                // Two bytes reach at most 0xFFFF = 65535, so true needs at least three bytes with
                // a nonzero leading part, such as 01 00 00 = 65536.
                return c > 65535;
            }
            return true;
        }
        
        /// <summary>
        /// Same parse as IsAscii, but with 255 as the bound.
        /// </summary>
        private static bool IsAschii(SYLELIA.NW.TKD_CAN_DICT_ENTRY list) {
            string str = System.BitConverter.ToString(list.Data).Replace("-", "");
            int c = 0;
            if (Int32.TryParse(str, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out c)) {
                // One byte is at most 0xFF = 255 and gives false, and 00 FF also gives false; 01
                // 00 = 256 gives true.
                return c > 255;
            }
            return true;
        }
        
        public enum CHECK_KDF_STATE {
            
            NONE,
            
            LOAD_PROJECT,
            
            NEW_PROJECT,
            
            CLOSE_WINDOW,
            
            SAVE_PROJECT,
            
            IGNORE,
        }
        
        public enum ConverterMode {
            
            ARRAY,
            
            UINT16,
            
            UINT32,
            
            HIGHBYTE_MINORBYTE,
            
            HIGHBYTE_MINORBYTE_HEX,
            
            TWOVALUES,
        }
        
        public enum EDITOR_MERGE_STATE {
            
            // State of the Editor 
            NONE,
            
            // User has answered this question no
            DONT_MERGE,
            
            // User has answered this question with yes, it will be merged with the content
            MERGE,
            
            // The editor's own state and the merge state under the names SetEditorMergeState uses
            EDITORVIEW = NONE,
            
            /// <summary>
            /// MERGEVIEW shares MERGE's value 2 and EDITORVIEW shares NONE's value 0, so a state
            /// reads the same under either name, and one switch cannot have case labels for both
            /// names of a value.
            /// </summary>
            MERGEVIEW = MERGE,
        }
        
        public enum Device {
            
            NW,
            
            BASIS,
        }
        
        public enum ConfigLines {
            
            LASTFOLDER,
            
            WINDOW_WITH,
            
            WINDOW_HEIGHT,
        }
    }
}
