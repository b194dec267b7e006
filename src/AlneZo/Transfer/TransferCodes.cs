namespace AlneZo.Transfer
{
	/// <summary>
	/// Record addresses of the console commands. WRITE_OPERATION is the address 1 the command
	/// factory gives the battery change, maintenance and level 4 commands that the transfer helper
	/// sends with it.
	/// </summary>
	public enum MCHAR : ushort
	{
		ALPHA_A = 'A',
		ALPHA_B = 'B',
		WRITE_OPERATION = 1,
	}

	/// <summary>
	/// Device address byte of the bootloader commands; its value shows nowhere in the code and is
	/// left open.
	/// </summary>
	public enum DevAdrBCodes : byte
	{
		ADR_ID3,
	}
}
