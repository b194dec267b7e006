/*
 * Presents the raw data bytes of CAN dictionary entries as one editable value, in one of six
 * formats chosen at construction: ASCII text, 16- or 32-bit hex, two bytes as a decimal pair or a
 * hex pair, and a 16-bit number. The constructor puts the first entry's data in the buffer that
 * matches the mode. Each setter builds a new zero-filled buffer and stores it as the entry's Data.
 * It then sets Len to the count of meaningful bytes as text and raises a change notification for
 * CanDictEntryList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using SYLELIA.NW;
using System.Text;
using System.ComponentModel;
using System.Globalization;

namespace OneU3Prog
{    
    public class NWAdapter : INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor fills only the buffer for its mode, so another mode's getter reads a
        /// null buffer unless that mode's setter has run first.
        /// </summary>
        byte[] dataBufArray;
        byte[] dataBufUInt16;
        byte[] dataBufUInt32;
        byte[] dataBufHighbyteMinorbyte;
        byte[] dataBufHighbyteMinorbyteHex;
        byte[] dataBufTwoValues;

        PropertyChangedEventHandler propertyChangedHandler;
        private List<TKD_CAN_DICT_ENTRY> canDictEntryList;

        /// <summary>
        /// First() throws InvalidOperationException on an empty list, so at least one entry is
        /// required. A mode outside the six cases throws ArgumentOutOfRangeException.
        /// </summary>
        public NWAdapter(List<TKD_CAN_DICT_ENTRY> _tkdCanDictEntryList, MainWindow.ConverterMode _mode) {
            CanDictEntryList = _tkdCanDictEntryList;

            switch (_mode) {
                case MainWindow.ConverterMode.ARRAY:
                    dataBufArray = CanDictEntryList.First().Data;
                    break;
                case MainWindow.ConverterMode.UINT16:
                    dataBufUInt16 = CanDictEntryList.First ().Data;
                    break;
                case MainWindow.ConverterMode.UINT32:
                    dataBufUInt32 = CanDictEntryList.First ().Data;
                    break;
                case MainWindow.ConverterMode.HIGHBYTE_MINORBYTE:
                    dataBufHighbyteMinorbyte = CanDictEntryList.First ().Data;
                    break;
                case MainWindow.ConverterMode.HIGHBYTE_MINORBYTE_HEX:
                    dataBufHighbyteMinorbyteHex = CanDictEntryList.First ().Data;
                    break;
                case MainWindow.ConverterMode.TWOVALUES:
                    dataBufTwoValues = CanDictEntryList.First().Data;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("_mode");
            }
        }

        public List<TKD_CAN_DICT_ENTRY> CanDictEntryList 
        {
            get { return canDictEntryList; }
            set { canDictEntryList = value; } 
        }
        public String Data 
        { 
            // Text stops at the first zero byte, so the zero padding left after the string is not
            // shown.
            get { return Encoding.ASCII.GetString(dataBufArray.TakeWhile(b => b != 0).ToArray()); }
            set
            {
                // Array.Copy throws if the text is longer than this buffer. ASCII encoding turns
                // non-ASCII characters into '?'. Len counts only the text bytes, so "AB" gives Len
                // "2".
                byte[] tmpBuf = new byte[0xAAAC];
                byte[] ascii = Encoding.ASCII.GetBytes(value);
                Array.Copy(ascii, 0, tmpBuf, 0, ascii.Count());
                dataBufArray = tmpBuf;

                CanDictEntryList.First().Data = tmpBuf;
                var tmpCount = ascii.Count();
                CanDictEntryList.First().Len = tmpCount.ToString();

                OnPropertyChanged ("CanDictEntryList");
            }
        }
        public String DataUInt16 {
            // BitConverter uses the machine's byte order, so on a little-endian machine bytes 0x34
            // 0x12 read as "1234". The output is padded to four hex digits.
            get { return BitConverter.ToUInt16 (dataBufUInt16, 0).ToString("X4"); }
            set
            {
                byte[] tmpBuf = new byte[21844];
                // Parses hex without a 0x prefix, so "1234" becomes 4660. Values above FFFF throw
                // OverflowException. Len is "2" for every value.
                byte[] data16 = BitConverter.GetBytes (UInt16.Parse(value, NumberStyles.AllowHexSpecifier));
                Array.Copy(data16, 0, tmpBuf, 0, 2);
                dataBufUInt16 = tmpBuf;

                CanDictEntryList.First().Data = tmpBuf;
                var tmpCount = data16.Count();
                CanDictEntryList.First().Len = tmpCount.ToString();
                OnPropertyChanged ("CanDictEntryList");
            }
        }
        public String DataUInt32 {
            // Unlike DataUInt16, "X" adds no padding, so the value 0xA00 reads back as "A00".
            get { return BitConverter.ToUInt32 (dataBufUInt32, 0).ToString("X"); }
            set
            {
                byte[] tmpBuf = new byte[21844];
                byte[] data32 = BitConverter.GetBytes (UInt32.Parse(value, NumberStyles.AllowHexSpecifier));
                Array.Copy(data32, 0, tmpBuf, 0, 4);
                dataBufUInt32 = tmpBuf;

                CanDictEntryList.First().Data = tmpBuf;
                // A zero value gets Len "1" instead of "4": "0" gives "1", while "10" gives "4".
                var tmpCount = data32.All(b => b == 0) ? 1 : data32.Count();
                CanDictEntryList.First().Len = tmpCount.ToString();
                OnPropertyChanged ("CanDictEntryList");
            }
        }
        public UInt16 HighbyteMinorbyte
        {
            get {
                // The two bytes are joined as decimal text, not as a 16-bit value, with the second
                // padded to two digits, so bytes 12 and 5 read back as 1205.
                var tstring = String.Format("{0}{1:D2}", dataBufHighbyteMinorbyte [0], dataBufHighbyteMinorbyte [1]);
                // A joined text above 65535 makes Parse throw OverflowException; bytes 255 and 255
                // give "255255", for example.
                return UInt16.Parse (tstring);
            }
            set 
            {
                byte[] tmpBuf = new byte[21844];
                // The value is padded to four decimal digits and split into two-digit halves: 1205
                // gives 12 and 5, and 7 becomes "0007", giving 0 and 7. A five-digit value keeps
                // only its first four digits, so 65535 stores 65 and 53.
                var tmpString = value.ToString ().PadLeft (4, '0');
                byte[] tmpByteArr = new byte[2];
                tmpByteArr [0] = Convert.ToByte (tmpString.Substring (0, 2));
                tmpByteArr [1] = Convert.ToByte (tmpString.Substring (2, 2));
                Array.Copy(tmpByteArr, 0, tmpBuf, 0, 2);
                dataBufHighbyteMinorbyte = tmpBuf;

                CanDictEntryList.First().Data = tmpBuf;
                var tmpCount = tmpByteArr.Count();
                CanDictEntryList.First().Len = tmpCount.ToString();
                OnPropertyChanged ("CanDictEntryList");
            }
        }
        public String HighbyteMinorbyteHex
        {
            get {
                byte[] tmpBuf = new byte[2];
                // The first stored byte is treated as the high byte, so stored bytes 0x12 0x34
                // read as "1234" on a little-endian machine.
                tmpBuf [0] = dataBufHighbyteMinorbyteHex [1];
                tmpBuf [1] = dataBufHighbyteMinorbyteHex [0];
                return BitConverter.ToUInt16 (tmpBuf, 0).ToString ("X4");
            }
            set 
            {
                byte[] tmpBuf = new byte[21844];
                // The bytes from GetBytes are swapped the same way the getter swaps them, so
                // writing "1234" stores 0x12 0x34, which this getter shows as "1234".
                byte[] tmpByteArr = BitConverter.GetBytes (UInt16.Parse (value, NumberStyles.AllowHexSpecifier));
                tmpBuf [0] = tmpByteArr [1];
                tmpBuf [1] = tmpByteArr [0];
                dataBufHighbyteMinorbyteHex = tmpBuf;

                CanDictEntryList.First().Data = tmpBuf;
                // Len is "2" for every value, the size of a UInt16.
                var tmpCount = tmpByteArr.Count();
                CanDictEntryList.First().Len = tmpCount.ToString();
                OnPropertyChanged ("CanDictEntryList");
            }
        }
        public UInt16 TwoValues {
            get { return BitConverter.ToUInt16 (dataBufTwoValues, 0); }
            set
            {
                byte[] tmpBuf = new byte[21844];
                // The setter and getter both use the machine byte order, so the number reads back
                // unchanged.
                byte[] tmpByteArr = BitConverter.GetBytes (value);
                Array.Copy(tmpByteArr, 0, tmpBuf, 0, 2);
                dataBufTwoValues = tmpBuf;
                // The same buffer and Len "2" go to both the first and second entries. The list
                // therefore needs at least two entries, or the indexer throws
                // ArgumentOutOfRangeException.
                CanDictEntryList[0].Data  = tmpBuf;
                var tmpCount = tmpByteArr.Count();
                CanDictEntryList[0].Len = tmpCount.ToString();
                CanDictEntryList[1].Data  = tmpBuf;
                tmpCount = tmpByteArr.Count();
                CanDictEntryList[1].Len = tmpCount.ToString();
                OnPropertyChanged ("CanDictEntryList");
            }
        }

        /// <summary>
        /// Handlers are added and removed without a lock. Each pass combines with the current
        /// delegate, and CompareExchange installs the result only if no other thread replaced it in
        /// the meantime; otherwise the loop retries with the newer delegate.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
			add {
				PropertyChangedEventHandler handler = this.propertyChangedHandler;
				PropertyChangedEventHandler handler2;
				do {
					handler2 = handler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine (handler2, value);
					handler = Interlocked.CompareExchange (ref this.propertyChangedHandler, value2, handler2);
				} while (handler != handler2);
			}
			remove {
				PropertyChangedEventHandler handler = this.propertyChangedHandler;
				PropertyChangedEventHandler handler2;
				do {
					handler2 = handler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove (handler2, value);
					handler = Interlocked.CompareExchange (ref this.propertyChangedHandler, value2, handler2);
				} while (handler != handler2);
			}
		}
		protected void OnPropertyChanged (string name)
		{
			// The field is read once into a local, so a handler removed on another thread between
			// the null check and the call cannot leave a null delegate to invoke.
			PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
			if (propertyChanged != null) {
				propertyChanged (this, new PropertyChangedEventArgs (name));
			}

		}


    }

}
