/*
 * Holds one Intel HEX record as an address, a type byte and data, and converts it to and from a
 * raw byte layout: count, address high byte, address low byte, type, then data. ToBuffer writes
 * that layout from the current fields. FromBuffer parses a buffer into a new record and leaves the
 * instance it is called on unchanged.
 */
using System;
using System.Linq;

namespace IntelHexCodec
{
    public class IhexRecord : ICommand
    {
        #region variables
        private UInt16 address;
        private byte type;
        private byte[] data;
        #endregion

        #region constructor
        /// <summary>
        /// The data array is kept by reference, so later changes by the caller show through Data
        /// and ToBuffer.
        /// </summary>
        public IhexRecord(UInt16 _address, CommandCode _cmd, byte[] _data )
        {
            this.address = _address;
            this.type = (byte)_cmd;
            this.data = _data;
            return;
        }

        public IhexRecord() : this((UInt16)0xffff, (CommandCode)0xff, null) 
        {
            return;
        }
        #endregion

        #region properties
        public UInt16 Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        public byte Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public byte[] Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public int Length
        {
            get
            {
                if (data == null)
                {
                    return 0;
                }
                return data.Length;
            }
        }
        #endregion

        #region functions
        public byte[] ToBuffer()
        {
            int counter = 0;
            int dataLength = data != null ? data.Length : 0;
            byte[] ret = new byte[5 + dataLength];

            // The count is cast to a byte, so data longer than 255 bytes wraps; for example, 300
            // is written as 44.
            ret[counter++] = (byte)dataLength;
            ret[counter++] = (byte)((this.address >> 8) & 0x00ff);
            ret[counter++] = (byte)(this.address & 0x00ff);
            ret[counter++] = this.type;
            for (int x = 0; x < dataLength; x++)
            {
                ret[counter++] = this.data[x];
            }
            return ret;
        }
        /// <summary>
        /// Returns null for buffers shorter than five bytes, and a zero count leaves Data null.
        /// </summary>
        public ICommand FromBuffer(byte[] _data)
        {
            IhexRecord ret = null;
            if (_data.Length >= 5)
            {
                ret = new IhexRecord();

                ret.Address = (UInt16)((_data[1] << 8 & 0xff00) | (_data[2] & 0xff));
                ret.Type = _data[3];
                int dataSize = _data[0];
                if (dataSize > 0)
                {
                    // Data is sized by the count byte even when fewer bytes follow; for example,
                    // count 4 in a 6-byte buffer copies 2 bytes and leaves 2 zeros.
                    int remainingData = Math.Min(dataSize, _data.Length - 4);
                    ret.Data = new byte[dataSize];

                    if (remainingData > 0)
                    {
                        Array.Copy(_data, 4, ret.Data, 0, remainingData);
                    }
                }
            }
            return ret;
        }
        #endregion
    }
}
