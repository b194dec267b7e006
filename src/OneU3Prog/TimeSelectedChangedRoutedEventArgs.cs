/*
 * Routed event arguments that carry an old and a new TimeSpan, which the raiser fills in after
 * construction.
 */
using System;
using System.Windows;

namespace OneU3Prog
{
    public class TimeSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
        private TimeSpan _NewTime;
        private TimeSpan _OldTime;

        /// <summary>
        /// Binds the arguments to the given routed event; both times stay zero until they are
        /// assigned.
        /// </summary>
        public TimeSelectedChangedRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }
        public TimeSpan NewTime { get { return _NewTime; } set { _NewTime = value; } }
        public TimeSpan OldTime { get { return _OldTime; } set { _OldTime = value; } }
    }
}
