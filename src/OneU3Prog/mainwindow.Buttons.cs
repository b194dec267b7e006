using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneZo.Transfer;
using USBCS;
using AlneZo;
using System.Windows.Threading;
using System.Resources;
using System.Windows.Shell;
using App2;

namespace OneU3Prog
{
    public partial class MainWindow
    {
        private void Rücksetzen_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                lock (this.syncRoot)
                {
                    // Everything below runs under syncRoot, so device commands never overlap.
                    this.PostToDispatcher(Properties.Resources.StartCommunicationRücksetzen);

                    TransferHelper transfer = this.EstablishConnection();

                    // The USB connection has to be up before the device is asked to start the
                    // communication. The two failures post different messages.
                    if (this.usbConnection.IsConnected())
                    {
                        if (transfer.StartupCommunication())
                        {
                            // Open: MyConfig, TransferMessage and this ChunkingHexCodec constructor are not
                            // part of this program, so only the reset command is sent (CONFIG_TO_DEVICE).
#if CONFIG_TO_DEVICE
                            // The serial number and modification status from the config go to the
                            // device before the reset command.
                            ChunkingHexCodec sendData = new ChunkingHexCodec(MainWindow.MyConfig.SerialNumber, MainWindow.MyConfig.ModificationStatus);
                            transfer.TransferMessage(sendData);
#endif

                            // The result of the reset command alone picks between the failure and
                            // success message.
                            this.PostToDispatcher(!transfer.SendResetCommand() ? Properties.Resources.SendError : Properties.Resources.RücksetzenOn);
                        }
                        else
                        {
                            this.PostToDispatcher(Properties.Resources.ErrorSendSOC);
                        }
                    }
                    else
                    {
                        this.PostToDispatcher(Properties.Resources.NoDiveConnected);
                    }

                    // Posted whether or not the port opened. An exception skips it and posts only
                    // the error message.
                    this.PostToDispatcher(Properties.Resources.EndCommunicationRücksetzen);
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(Properties.Resources.RücksetzenMassiv_Error);
            }
        }

        private void RücksetzenEV_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while CanCloseWindow returns true.
            e.CanExecute = this.CanCloseWindow();
        }

        private void RücksetzenEV_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                lock (this.syncRoot)
                {
                    this.PostToDispatcher(Properties.Resources.StartCommunicationRücksetzenEV);

                    TransferHelper transfer = this.EstablishConnection();

                    if (this.usbConnection.IsConnected())
                    {
                        if (transfer.StartupCommunication())
                        {
                            // Open: MyConfig, TransferMessage and this ChunkingHexCodec constructor are not
                            // part of this program, so only the reset command is sent (CONFIG_TO_DEVICE).
#if CONFIG_TO_DEVICE
                            // The serial number and modification status from the config go to the
                            // device before the reset command.
                            ChunkingHexCodec sendData = new ChunkingHexCodec(MainWindow.MyConfig.SerialNumber, MainWindow.MyConfig.ModificationStatus);
                            transfer.TransferMessage(sendData);
#endif

                            // The result of the reset command alone picks between the failure and
                            // success message.
                            this.PostToDispatcher(!transfer.SendKaltstartCommand() ? Properties.Resources.SendError : Properties.Resources.RücksetzenEVOn);
                        }
                        else
                        {
                            this.PostToDispatcher(Properties.Resources.ErrorSendSOC);
                        }
                    }
                    else
                    {
                        this.PostToDispatcher(Properties.Resources.NoDiveConnected);
                    }

                    // Posted whether or not the port opened. An exception skips it and posts only
                    // the error message.
                    this.PostToDispatcher(Properties.Resources.EndCommunicationRücksetzenEV);
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(Properties.Resources.RücksetzenEVMassiv_Error);
            }
        }

        private void SetActSystemTime_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled, because it only copies the PC clock into the input fields and never
            // talks to the device.
            e.CanExecute = true;
        }

        private void SetActSystemTime_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DateTime time = DateTime.Now;
            // Only the time of day goes into the picker and only the date into DateInput.
            this.ClockTimePicker.SelectedTime = time.TimeOfDay;
            DateTime date = DateTime.Now;
            this.DateInput.SelectedDate = date.Date;
        }

        private void GetTime_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while CanCloseWindow returns true.
            e.CanExecute = this.CanCloseWindow();
        }

        private void GetTime_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                lock (this.syncRoot)
                {
                    this.PostToDispatcher(Properties.Resources.StartCommunicationGetDateTime);

                    TransferHelper transfer = this.EstablishConnection();

                    if (this.usbConnection.IsConnected())
                    {
                        if (transfer.StartupCommunication())
                        {
                            uint range;
                            // The device time is read with _updateTime true, so TimeOf6Label is
                            // also refreshed on success.
                            this.PostToDispatcher(this.GetTimeSeconds(transfer, true, out range) ? Properties.Resources.GetDateTimeOn : Properties.Resources.ReadTimeError);
                            this.PostToDispatcher(Properties.Resources.EndCommunicationGSetDateTime);
                        }
                        else
                        {
                            this.PostToDispatcher(Properties.Resources.ErrorSendSOC);
                        }
                    }
                    else
                    {
                        this.PostToDispatcher(Properties.Resources.NoDiveConnected);
                    }
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(Properties.Resources.GetDateTimeMassiv_Error);
            }
        }

        public bool GetTimeSeconds(TransferHelper _transfer, bool _updateTime, out uint _seconds)
        {
            // Set first so the out value is defined on every return path.
            _seconds = 0;
            byte[] data;
            int length;
            // Returns false without touching the UI, and _seconds stays 0. Twelve bytes from
            // address 1 of memory 2 are read, enough for the four bytes taken at offset 3.
            if (!_transfer.ReceiveData(1u, 12, 2, out data, out length))
            {
                return false;
            }
            string timeText;
            // Reads four bytes starting at offset 3 of the reply, in the machine's byte order. On
            // a little-endian PC, bytes 10 0E 00 00 give 3600.
            _seconds = BitConverter.ToUInt32(data, 3);
            string text = SecondsTohms(_seconds, out timeText);
            if ("G".Equals(timeText))
            {
                uint seconds = _seconds;
                // Adds three days, 3 × 86400 = 259200 seconds, to the seconds read.
                TimeSpan timeSpan = new TimeSpan(3, 0, 0, 0);
                _seconds = seconds + (uint)timeSpan.TotalSeconds;
            }
            else
            {
                _seconds = Convert.ToUInt32(timeText);
            }
            // Formats the adjusted seconds again, so the label shows the final value.
            text = SecondsTohms(_seconds, out timeText);
            if (_updateTime)
            {
                Action act = delegate
                {
                    this.TimeOf6Label.Content = timeText;
                };
                // GetTimeSeconds may run off the UI thread, so the label is set through the
                // dispatcher. BeginInvoke does not wait, so this method can return true before the
                // label shows the new time.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(act, DispatcherPriority.Normal);
            }
            return true;
        }

        /// <summary>
        /// Returns the seconds as hours:minutes:seconds; _timeText gets the same seconds as
        /// decimal digits, which the caller converts back and shows.
        /// </summary>
        private static string SecondsTohms(uint _seconds, out string _timeText)
        {
            _timeText = _seconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
            TimeSpan span = TimeSpan.FromSeconds(_seconds);
            return string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }

        private void SetTimeAndDate_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while CanCloseWindow returns true.
            e.CanExecute = this.CanCloseWindow();
        }
    }
}
