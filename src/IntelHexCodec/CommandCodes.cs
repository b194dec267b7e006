namespace IntelHexCodec {

	/// <summary>
	/// One byte per command on the link; the values are fixed by the panel firmware, so existing
	/// numbers must not be renumbered.
	/// </summary>
	public enum CommandCode : byte
	{
		WRITE = 0,
		EOF = 1,
		READ = 2,
		MEMSEL = 3,
		PASSWD = 4,
		EOC = 5,
		SOC = 6,
		BADR = 7,
		READ32 = 8,
		CLEAR = 0x0A,
		JUMP = 11,
		READPTRNEW = 0x33,
		READVERSION = 0x45,
		IHEX_SWITCHDEVICE = 96, //0x60,
		IHEX_READSERIAL = 97, //0x61,

		SETTRACE = 0xF1,
		DELETE_KD_POINTER=0xF5,

		// Lamp test, clock and revision commands of the factory. Open: their code values are not
		// known; they follow on from the last code.
		CUSTOMLAMPENTEST,
		CUSTOMADJUSTTIMING,
		CUSTOMREVISION,
	}
	
	public enum DeviceCode : byte
	{
		STD = 0,
	}


	/// <summary>
	/// Memory area selector byte sent with MEMSEL.
	/// </summary>
	public enum MemSelector : byte
	{
		RAM = 0,
		FLASH = 5,
		// The selector/device byte the transfer helper sends for its NOR reads and writes; its
		// value shows nowhere in the code and is left open (it follows on from FLASH).
		NORID,
	}
}
