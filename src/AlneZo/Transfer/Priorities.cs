namespace AlneZo.Transfer
{
	/// <summary>
	/// Priority values of a memory read (ReadKDF starts with CONTROL). Their values are not shown
	/// in the code (open): they have no initializer and read as 0 until they are known.
	/// </summary>
	public static class Priorities
	{
		public static readonly int CONTROL;
		public static readonly int DATA0;
	}
}
