using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MahApps.Metro;
using System.ComponentModel;
using MahApps.Metro.Controls;
using System.IO.Ports;

namespace OneU3Prog {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged {
    }
}
