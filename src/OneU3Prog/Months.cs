/*
 * Month names numbered 1 to 12 in calendar order, matching DateTime.Month.
 */
namespace OneU3Prog {

	public enum Months
	{
		Januar = 1,
		Februar = 2,
		März = 3,
		April = 4,
		Mai = 5,
		Juni = 6,
		Juli = 7,
		August = 8,
		September = 9,
		Oktober = 10,
		November = 11,
		Dezember = 12
	}
}
