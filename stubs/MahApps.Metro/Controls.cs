// Stand-in for the MahApps.Metro window and controls that this project uses (MetroWindow,
// NumericUpDown, TimePicker): plain WPF types with only the members the project calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>The window base of the program's windows; only Window members are used on it.</summary>
    public class MetroWindow : Window
    {
    }

    /// <summary>A number input; the program only sets its DataContext.</summary>
    public class NumericUpDown : Control
    {
    }

    /// <summary>A time input holding the chosen time of day.</summary>
    public class TimePicker : Control
    {
        public TimeSpan SelectedTime { get; set; }

        public DateTime StandardDate { get; set; }
    }
}
