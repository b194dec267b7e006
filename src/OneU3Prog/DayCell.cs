/*
 * One day of a calendar grid as a bindable item: day, month and year are fixed at construction,
 * and only IsEnabled can change, raising PropertyChanged so bound views update.
 */
using System.ComponentModel;

namespace OneU3Prog
{
    public class DayCell : INotifyPropertyChanged
    {

        private readonly int _DayNumber;
        private readonly int _MonthNumber;
        private readonly int _YearNumber;
        private bool _IsEnabled;

        public DayCell(int day, int month, int year)
        {
            // Cells start enabled, and this first value raises no notification.
            _IsEnabled = true;

            // The numbers are stored as given, with no check that they form a real date.
            _DayNumber = day;
            _MonthNumber = month;
            _YearNumber = year;
        }

        #region get

        public int DayNumber
        {
            get { return _DayNumber; }
        }

        public int MonthNumber
        {
            get { return _MonthNumber; }
        }

        public int YearNumber
        {
            get { return _YearNumber; }
        }

        #endregion

        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                _IsEnabled = value;
                // The notification fires on every set, even when the value does not change.
                NotifyPropertyChanged("IsEnabled");
            }
        }

        //Notificationmechanismus
        public event PropertyChangedEventHandler PropertyChanged;


        private void NotifyPropertyChanged(string propName)
        {
            // With no subscribers the event is null, so this check avoids a
            // NullReferenceException.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

    }
}
