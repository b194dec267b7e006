/*
 * Declares a handler taking a sender and TimeSelectedChangedRoutedEventArgs.
 */
namespace OneU3Prog{
    public delegate void TimeSelectedChangedEventHandler(object sender, TimeSelectedChangedRoutedEventArgs e);
}
