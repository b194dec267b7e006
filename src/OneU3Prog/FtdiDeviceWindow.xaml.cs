using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using USBCS;

namespace OneU3Prog
{
    /// <summary>
    ///     Interaktionslogik für FtdiDeviceWindow.xaml
    /// </summary>
    public partial class FtdiDeviceWindow : MetroWindow, INotifyPropertyChanged
    {
        public FtdiDeviceWindow(List<UsbDeviceInfo> _ftdiDevicesObjekts)
        {
            InitializeComponent();
            
            FtdiDevicesObjekts = _ftdiDevicesObjekts;

            Create_DeviceInfo_Fields();

            //das Windwo an das aktuelle DataContext von NotifyPropertyChanged Objekt binden.
            DataContext = this;
        }

        private List<UsbDeviceInfo> FtdiDevicesObjekts { get; set; }
        private UsbDeviceInfo FtdiDevicesObjekt { get; set; }

        #region Event

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Null when the list was empty; callers should check before use.
        /// </summary>
        public UsbDeviceInfo GetSelectetFtdiDevicesObjekt()
        {
            return FtdiDevicesObjekt;
        }

        /// <summary>
        /// Builds one radio button per device, in list order; an empty list leaves the panel empty
        /// and no device selected.
        /// </summary>
        private void Create_DeviceInfo_Fields()
        {
            //Eröffnungs - Event erstellen
            RoutedEventHandler radioButton_Check_Changed = RadioButton_Checked;

            //Auslesen der einzelnen Objekt, 
            foreach (UsbDeviceInfo nFtdiDevObjekt in FtdiDevicesObjekts)
            {
                //Einen neuen WPF RadioButton erstellen
                RadioButton rBtn = new RadioButton
                {
                    //Den Description als Objekt erstellen
                    Content = nFtdiDevObjekt.Description,
                    Name = "rBtn_FtDev"
                };

                //Den RadioButtonEvent zuweisen
                rBtn.Checked += radioButton_Check_Changed;
                // The button's DataContext carries its device, which is how RadioButton_Checked
                // finds the selection.
                rBtn.DataContext = nFtdiDevObjekt;

                //Den RadioButton in das StackPanel rendern
                DeviceListPanel.Children.Add(rBtn);
            }
            //Den ersten RadioButton aktiviren
            var firtRadioButton=DeviceListPanel.Children.OfType<RadioButton>().FirstOrDefault();

            
            // Checking the first button raises Checked, so the first device is selected before the
            // dialog shows; without it the getter returns null until the user clicks.
            if (firtRadioButton!= null) { firtRadioButton.IsChecked = true; }

        }

        /// <summary>
        ///     Bei RadioButton_Check_Changed
        ///     Die UsbDeviceInfo - Objekt an FtdiDevicesObjekt zuweisen.
        ///     Später mit der MainWindow ausschreiben
        /// </summary>
        /// <param name="sender">RadioButton</param>
        /// <param name="args"></param>
        private void RadioButton_Checked(object sender, RoutedEventArgs args)
        {
            // Anything other than a radio button carrying a UsbDeviceInfo is ignored and leaves
            // the previous selection in place.
            RadioButton rb = sender as RadioButton;

            if (rb != null)
            {
                UsbDeviceInfo _selectetFTDI_Objekt = rb.DataContext as UsbDeviceInfo;
                if (_selectetFTDI_Objekt != null)
                {
                    //Das aktuelle DataContext  = SelectetFTDI an NotifyPropertyChanged Objekt binden.
                    // an MainWindow liefern
                    FtdiDevicesObjekt = _selectetFTDI_Objekt;
                }
            }
        }

        private void btFertig_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, so the format string from the resources is filled in with the ini
            // file version once the window is shown.
            InfoTextBlock.Text = string.Format(Localization.Resources.String15, IniData_RW.inifileversion);
        }
    }
}
