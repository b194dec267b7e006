/*
 * Routed event arguments for a change of selected date; OldDate and NewDate are set after
 * construction and hold DateTime.MinValue until then.
 */
using System;
using System.Windows;

namespace OneU3Prog
{
    public class DateSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
        private DateTime _NewDate;
        private DateTime _OldDate;

        public DateSelectedChangedRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
        { }

        public DateTime NewDate
        {
            get { return _NewDate; }
            set { _NewDate = value; }
        }

        public DateTime OldDate
        {
            get { return _OldDate; }
            set { _OldDate = value; }
        }
    }
}
