/*
 * Filters keystrokes in DataGrid text boxes and switches two grids' visibility from an AE combo
 * box choice. Each PreviewTextInput handler parses only the newly typed text and sets Handled to
 * block it when it fails the check, so rejected characters never reach the box. The selection
 * handler maps the combo's selected value back to an AE member through enumDisplayer_AE before
 * changing PrimaryGrid and SecondaryGrid.
 */
using SYLELIA;
using SYLELIA.BASIS;
using MahApps.Metro.Controls;
using System;
using System.Collections;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace OneU3Prog
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        #region Event
        #region DataGrid Event
        #region PreviewTextInput

        // 정수만 입력 받는 Event
        void OnlyIntegerTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int i;
            // Only the incoming chunk is tested, not the box's full text, so a typed "7" passes
            // while "a" or "-" is blocked.
            e.Handled = !int.TryParse(e.Text, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out i);
        }

        // Hex만 입력 받는 Event
        void OnlyHexTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int i;
            // AllowHexSpecifier accepts 0-9, a-f and A-F with no "0x" prefix, so a single typed
            // "F" passes and "G" is blocked.
            e.Handled = !int.TryParse(e.Text, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out i);
        }

        // Hex와 점만 입력 받는 Event
        void OnlyHexAndDotTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int i;
            // Any text containing a dot is let through, so dots are never limited in count or
            // position.
            if (int.TryParse(e.Text, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out i) || e.Text.Contains("."))
                e.Handled = false;
            else
                e.Handled = true;
        }
        #endregion
        #endregion

        private void cbAE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Non-ComboBox senders leave the cast null and the handler does nothing.
            var combo = sender as System.Windows.Controls.ComboBox;
            if (combo != null)
            {
                if (combo.SelectedValue != null)
                {
                    foreach (DictionaryEntry item in enumDisplayer_AE.Items)
                    {
                        // Matching is by substring, so several entries can match one selection;
                        // each is applied in turn and the last one's visibility wins.
                        if (item.Key.ToString().Contains(combo.SelectedValue.ToString()))
                        {
                            object key = item.Value;
                            AE ae;
                            // The entry's value, not its key, is parsed back into AE.
                            if (Enum.TryParse<AE>(key.ToString(), out ae))
                            {
                                // TryParse also accepts numeric strings outside the enum, so this
                                // blocks undefined values.
                                if (Enum.IsDefined(typeof(AE), ae))
                                {
                                    // If either grid is already hidden, the chosen entry decides:
                                    // EXISTET shows PrimaryGrid, NON_EXISTET shows SecondaryGrid, any other
                                    // value hides both. If both were visible, both get hidden.
                                    if (PrimaryGrid.Visibility == Visibility.Hidden || SecondaryGrid.Visibility == Visibility.Hidden)
                                    {
                                        PrimaryGrid.Visibility = ae == AE.EXISTET ? Visibility.Visible : Visibility.Hidden;
                                        SecondaryGrid.Visibility = ae == AE.NON_EXISTET ? Visibility.Visible : Visibility.Hidden;
                                    }
                                    else
                                    {
                                        PrimaryGrid.Visibility = Visibility.Hidden;
                                        SecondaryGrid.Visibility = Visibility.Hidden;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
