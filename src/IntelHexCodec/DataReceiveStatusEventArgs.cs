/*
 * Event data pairing a 16-bit address with an int byte count; the constructor sets both, and the
 * properties leave them writable afterwards with no range check on either value.
 */
using System;

namespace IntelHexCodec
{
    public class DataReceiveStatusEventArgs : EventArgs
    {
        private UInt16 address;
        private int byteCount;


        public DataReceiveStatusEventArgs(UInt16 _address, int _size)
        {
            this.address = _address;
            this.byteCount = _size;
        }

        public UInt16 Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        public int Size
        {
            get { return this.byteCount; }
            set { this.byteCount = value; }
        }
    }   // End of public class DataReceiveStatusEventArgs : EventArgs	
}
