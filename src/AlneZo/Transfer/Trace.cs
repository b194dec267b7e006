namespace AlneZo.Transfer
{
	/// <summary>
	/// Trace log of the transfer helper: marks entering and leaving a command, with its result
	/// where the caller passes one.
	/// </summary>
	public static class Trace
	{
		public enum info
		{
			ENTER,
			LEAVE,
		}

		public static void trace(object _sender, int _info)
		{
			System.Diagnostics.Trace.WriteLine(string.Format("{0} {1}", _sender.GetType().Name, (info)_info));
		}

		public static void trace(object _sender, int _info, bool _result)
		{
			System.Diagnostics.Trace.WriteLine(string.Format("{0} {1} {2}", _sender.GetType().Name, (info)_info, _result));
		}
	}
}
