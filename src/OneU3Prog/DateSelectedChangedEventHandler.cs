/*
 * Declares a handler taking a sender and DateSelectedChangedRoutedEventArgs.
 */
namespace OneU3Prog{
    public delegate void DateSelectedChangedEventHandler(object sender, DateSelectedChangedRoutedEventArgs e);
}
