/*
 * Builds the command records sent to a device. Most are an IhexRecord of a 16-bit address field, a
 * command code and a data payload; CreateHexLineCommand instead wraps a ready-made text line in a
 * HexLineRecord. Parameterless commands carry address 1 or 2 and a single zero data byte. Device
 * and memory selector are packed into the address field by ByteArrayUtils.get, and most multi-byte
 * values pass through getSwap before being split into bytes.
 */
using System;

namespace IntelHexCodec
{
    public class IhexCommandFactory
    {
        public IhexCommandFactory()
        {
        }

        public ICommand CreateSOCCommand()
        {
            return new IhexRecord(1, CommandCode.SOC, new byte[] { 0 });  //Start of communication
        }

        public ICommand CreateEOCCommand()
        {
            return new IhexRecord(1, CommandCode.EOC, new byte[] { 0 });  //End of communication
        }

        public ICommand CreateSWITCHDEVICECommand(byte _decAdr)
        {
            int address = 0;
            // Codes 0xAA, 0xAB and 0xAC are cast straight into CommandCode, so the record carries
            // the raw value whether or not the enum names it; the one data byte holds the caller's
            // argument and the address field is 0.
            int command = 0xAA;
            byte[] data = new byte[1];
            data[0] = _decAdr;
            return new IhexRecord((ushort)address, (CommandCode)command, data);  //switch device
        }

        public ICommand CreateREADSERIALCommand(byte _decAdr)
        {
            int address = 0;
            int command = 0xAB;
            byte[] data = new byte[1];
            data[0] = _decAdr;
            return new IhexRecord((ushort)address, (CommandCode)command, data);
        }

        public ICommand CreateReadCommand(byte _device, uint _address, uint _length, byte _memSelector)
        {
            // The payload is eight bytes: 0-1 stay zero, 2-5 receive the swapped start address and
            // 6-7 the first two bytes of the swapped length; Array.Copy throws if
            // ByteArrayUtils.get returns fewer bytes than are copied.
            byte[] data = new byte[8];
            // Device and memory selector share the 16-bit address field rather than the payload.
            ushort address = ByteArrayUtils.get(_device, _memSelector);
            uint aAddress = ByteArrayUtils.getSwap(_address);
            uint aLength = ByteArrayUtils.getSwap(_length);
            Array.Copy(ByteArrayUtils.get(aAddress), 0, data, 2, 4);  //start address
            Array.Copy(ByteArrayUtils.get(aLength), 0, data, 6, 2);  //length of data
            return new IhexRecord(address, CommandCode.READ32, data);  //target read address
        }

        public ICommand CreateWriteCommand(ushort _address, byte[] _data)
        {
            return new IhexRecord(_address, CommandCode.WRITE, _data);  //write page with data
        }

        public ICommand CreateEOFCommand()
        {
            return new IhexRecord(1, CommandCode.EOF, new byte[] { 0 });  //End of File record
        }

        public ICommand CreateJumpCommand(uint _address)
        {
            // Same layout as the read payload: bytes 2-5 hold the swapped jump target, and the
            // remaining bytes, including the flag byte at 6, are zero.
            byte[] data = new byte[8];
            Array.Copy(ByteArrayUtils.get(ByteArrayUtils.getSwap(_address)), 0, data, 2, 4);  //address
            data[6] = (byte)(0);  //verify flag at position 6
            return new IhexRecord(1, CommandCode.JUMP, data);
        }

        public ICommand CreateJumpCommand()
        {
            return new IhexRecord(1, CommandCode.JUMP, new byte[] { 0 });  //to the (pre-set) jump address
        }

        public ICommand CreateMemSelectorCommand(DeviceCode _device, MemSelector _memSelector)
        {
            ushort address = ByteArrayUtils.get((byte)_device, (byte)_memSelector);
            return new IhexRecord(address, CommandCode.MEMSEL, new byte[] { 0 });
        }

        public ICommand CreateBaseAddressCommand(DeviceCode _device, ushort _addressHi)
        {
            // Only the device goes into the address field; the memory selector half is 0, and the
            // payload is the swapped high address word.
            ushort address = ByteArrayUtils.get((byte)_device, (byte)0);
            //swap the two bytes to LE
            ushort aAddress = ByteArrayUtils.getSwap(_addressHi);
            byte[] data = ByteArrayUtils.get(aAddress);
            return new IhexRecord(address, CommandCode.BADR, data); //target base address
        }

        public ICommand CreateClearFlashCommand(DeviceCode _device, MemSelector _memSelector, uint _address)
        {
            // The payload is the byte form of the swapped address, so its length is whatever
            // ByteArrayUtils.get returns for a uint.
            ushort address = ByteArrayUtils.get((byte)_device, (byte)_memSelector);
            //the start address of this block (last address)
            uint aAddress = ByteArrayUtils.getSwap(_address);
            byte[] data = ByteArrayUtils.get(aAddress);
            return new IhexRecord(address, CommandCode.CLEAR, data); //clears K-Data flash of the selected device
        }

        public ICommand CreateReadPtrListCommand()
        {
            return new IhexRecord(2, CommandCode.READPTRNEW, new byte[] { 0 });
        }

        public ICommand CreateDeleteKdPointerCommand()
        {
            return new IhexRecord(2, CommandCode.DELETE_KD_POINTER, new byte[] { 0 });
        }

        public ICommand CreateHexLineCommand(String _hexLine)
        {
            return new HexLineRecord(_hexLine);
        }
        public ICommand CreateLampentestCommand(byte[] _bytes)
        {
            return new IhexRecord(1, CommandCode.CUSTOMLAMPENTEST, _bytes);
        }
        public ICommand CreateRevisionCommand(byte[] _bytes)
        {
            return new IhexRecord(1, CommandCode.CUSTOMREVISION, _bytes);
        }
        public ICommand CreateAkkutauschCommand()
        {
            // The character codes 'N', 'W' and '*' serve directly as command codes for these
            // parameterless commands.
            return new IhexRecord(1, (CommandCode)(byte)'N', new byte[] { 0 });
        }
        public ICommand CreateWartungCommand()
        {
            return new IhexRecord(1, (CommandCode)(byte)'W', new byte[] { 0 });
        }
        public ICommand CreateRedADKanalCommand(byte _ADKanal)
        {
            int address = 0;
            int command = 0xAC;
            byte[] data = new byte[1];
            data[0] = _ADKanal;
            return new IhexRecord((ushort)address, (CommandCode)command, data);
        }

        public ICommand CreateLevel4Command()
        {
            return new IhexRecord(1, (CommandCode)(byte)'*', new byte[] { 0 });
        }
        public ICommand CreateSendClockTimeCommand(uint _data)
        {
            // Unlike the address and length values above, the clock value is split into bytes
            // without getSwap.
            return new IhexRecord(1, CommandCode.CUSTOMADJUSTTIMING, ByteArrayUtils.get(_data));
        }
    }


}
