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

        /// <summary>
        /// Leaves e.Cancel unchanged, so every close request proceeds; setting e.Cancel to true
        /// here would keep the window open.
        /// </summary>
        private void MainMetroWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
        }
    }
}
