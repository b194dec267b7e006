using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using InitialParams;
using AlneZo.Aufzeichnung;
using AlneZo.Transfer;
using RS232Lib;
using RS232Lib.RS232Data;
using USBCS;
using AlneZo;
using OneU3Prog.UMemory;
using System.Windows.Threading;
using OneU3Prog.Dialog_userinput;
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
                    this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.RESET6_ASYNC_STARTED_MSG101));

                    TransferHelper transfer = TransferHelper.GetInstance(this.usbConnection, this);
                    transfer.ModemStatusChangedHandle += this.Handle_ModemStatusChanged;
                    transfer.RxMessageHandle += this.OneU3_MessageReceived;

                    // Rs232_Connect has to succeed before IsOpen is checked. The two failures post
                    // different messages.
                    if (this.Rs232_Connect(transfer.Port))
                    {
                        if (transfer.IsOpen)
                        {
                            // The serial number and modification status from the config go to the
                            // device before the reset command.
                            ChunkingHexCodec sendData = new ChunkingHexCodec(MainWindow.MyConfig.SerialNumber, MainWindow.MyConfig.ModificationStatus);
                            transfer.TransferMessage(sendData);

                            // The result of SendCommand alone picks between the failure and
                            // success message.
                            this.PostToDispatcher(!transfer.SendCommand(OneU3Funcs.CMD_RESET_UF_SAVE, true) ? StringHelper.SEND_FAILED_MSG : StringHelper.RESET6_MSG76);
                        }
                        else
                        {
                            this.PostToDispatcher(StringHelper.NOT_CONNECTED_MSG);
                        }
                    }
                    else
                    {
                        this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.PORT_OPEN_FAILED_MSG));
                    }

                    // Posted whether or not the port opened. An exception skips it and posts only
                    // the error message.
                    this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.RESET6_ASYNC_COMPLETED_MSG106));
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.ASYNC_ERROR_MSG10395));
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
                    this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.RESETEV4_ASYNC_STARTED_MSG107));

                    TransferHelper transfer = TransferHelper.GetInstance(this.usbConnection, this);
                    transfer.ModemStatusChangedHandle += this.Handle_ModemStatusChanged;
                    transfer.RxMessageHandle += this.OneU3_MessageReceived;

                    if (this.Rs232_Connect(transfer.Port))
                    {
                        if (transfer.IsOpen)
                        {
                            // The serial number and modification status from the config go to the
                            // device before the reset command.
                            ChunkingHexCodec sendData = new ChunkingHexCodec(MainWindow.MyConfig.SerialNumber, MainWindow.MyConfig.ModificationStatus);
                            transfer.TransferMessage(sendData);

                            // The result of SendCommand alone picks between the failure and
                            // success message.
                            this.PostToDispatcher(!transfer.SendCommand(OneU3Funcs.CMD_RESETEV_UF_SAVE, true) ? StringHelper.SEND_FAILED_MSG : StringHelper.GetReplacedString(StringHelper.RESETEV4_MSG82));
                        }
                        else
                        {
                            this.PostToDispatcher(StringHelper.NOT_CONNECTED_MSG);
                        }
                    }
                    else
                    {
                        this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.PORT_OPEN_FAILED_MSG));
                    }

                    // Posted whether or not the port opened. An exception skips it and posts only
                    // the error message.
                    this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.RESETEV4_ASYNC_COMPLETED_MSG112));
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.ASYNC_ERROR_MSG113));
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
                    this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.READREALTIME6_ASYNC_STARTED_MSG114));

                    TransferHelper transfer = TransferHelper.GetInstance(this.usbConnection, this);
                    transfer.ModemStatusChangedHandle += this.Handle_ModemStatusChanged;
                    transfer.RxMessageHandle += this.OneU3_MessageReceived;

                    if (this.Rs232_Connect(transfer.Port))
                    {
                        if (transfer.IsOpen)
                        {
                            uint range;
                            // The device time is read with _updateTime true, so TimeOf6Label is
                            // also refreshed on success.
                            this.PostToDispatcher(this.GetTimeSeconds(transfer, true, out range) ? StringHelper.READREALTIME6_MSG142 : StringHelper.READREALTIME6_FAILED_MSG);
                            this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.READREALTIME6_ASYNC_COMPLETED_MSG143));
                            // Blocks while still holding syncRoot until m_ReadOneU3All_ARE is
                            // signalled, so any other command that locks syncRoot waits until
                            // then.
                            m_ReadOneU3All_ARE.WaitOne();
                        }
                        else
                        {
                            this.PostToDispatcher(StringHelper.NOT_CONNECTED_MSG);
                        }
                    }
                    else
                    {
                        this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.PORT_OPEN_FAILED_MSG));
                    }
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(StringHelper.GetReplacedString(StringHelper.ASYNC_ERROR_MSG117));
            }
        }

        public bool GetTimeSeconds(TransferHelper _transfer, bool _updateTime, out uint _seconds)
        {
            // Set first so the out value is defined on every return path.
            _seconds = 0;
            byte[] data;
            int length;
            // Returns false without touching the UI, and _seconds stays 0.
            if (!_transfer.GetOneU3Data(1u, 2, 12, out data, out length))
            {
                return false;
            }
            string timeText;
            // Reads four bytes starting at offset 3 of the reply, in the machine's byte order. On
            // a little-endian PC, bytes 10 0E 00 00 give 3600.
            _seconds = BitConverter.ToUInt32(data, 3);
            string text = OneU3Funcs.SecondsTohms(_seconds, out timeText);
            if ("G".Equals(timeText))
            {
                _seconds = Convert.ToUInt32(timeText);
                uint seconds = _seconds;
                // Adds three days, 3 × 86400 = 259200 seconds, to the value parsed from timeText.
                TimeSpan timeSpan = new TimeSpan(3, 0, 0, 0);
                _seconds = seconds + (uint)timeSpan.TotalSeconds;
            }
            else
            {
                _seconds = Convert.ToUInt32(timeText);
            }
            // Formats the adjusted seconds again, so the label shows the final value.
            text = OneU3Funcs.SecondsTohms(_seconds, out timeText);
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

        private void SetTimeAndDate_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while CanCloseWindow returns true.
            e.CanExecute = this.CanCloseWindow();
        }
    }
}
