using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneZo.Transfer;
using MahApps.Metro.Controls;
using OneU.File;
using OneU3Prog.Par;
using OneU3Prog.Par.Data;
using OneU3Prog.Par.File;
using OneU3Prog.Properties;
using USBCS;

namespace OneU3Prog
{
    public partial class MainWindow : MetroWindow
    {
        private void ShowProgInfo_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // The version dialog is always disabled here, so the handler below runs only when
            // invoked directly.
            e.CanExecute = false;
        }

        private void ShowProgInfo_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Reads the file version, not the assembly version; if the attribute is missing, no
            // dialog is shown at all.
            var attribute = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false).FirstOrDefault() as AssemblyFileVersionAttribute;
            if (attribute != null)
            {
                MetroMessageBox.Show(false, false, false, false, string.Format("Alnezo(GUI) Ver. {0}", attribute.Version), MetroMessageBox.MSGBOX_STYLE_INFORMATION);
            }
        }

        private void Lampentest_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Lamp test, maintenance and reset are offered only while the window could be closed,
            // which keeps a new device exchange from starting during one still running.
            e.CanExecute = CanCloseWindow();
        }

        private void Lampentest_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Serialises device access so two commands never talk over the same USB connection
                // at once; every command handler takes this same lock.
                lock (this.syncRoot)
                {
                    this.PostToDispatcher(Settings.Default.StatusmeldungKabelPruefen);
                    // Each command opens its own connection, clears queued device messages and
                    // asks for identification before the real request, so a reply left over from
                    // an earlier command cannot be read as this one's answer.
                    TransferHelper connection = this.EstablishConnection();
                    this.usbConnection.ClearAllMessages(connection);
                    this.usbConnection.RequestIdentifyWithStatus(connection);
                    TransferHelper transferHelper = connection;
                    // Only when the identify request got its status reply does the handler go on;
                    // otherwise the device is reported as not answering, and the "ready" message
                    // still follows.
                    if (this.usbConnection.IsSuccessful(transferHelper, (byte)12))
                    {
                        byte command;
                        // The handset type decides the request byte: 83 for this type, 82
                        // otherwise; the same check then picks the status text and the level-2
                        // flag below.
                        if (this.IsRuclick())
                        {
                            command = (byte)83;
                        }
                        else
                        {
                            command = (byte)82;
                        }
                        if (this.usbConnection.IsMessageOK(transferHelper, command))
                        {
                            this.PostToDispatcher(this.IsRuclick() ? Settings.Default.StatusmeldungLampentest : Settings.Default.StatusmeldungRotlampentest);
                            // Passes true only when IsRuclick() holds; the comparison with 1 adds
                            // nothing to that.
                            this.EnableApplicationLev2Level((this.IsRuclick() ? 1 : 0) == 1);
                        }
                        else
                        {
                            // The device answered the identify but rejected the test request; this
                            // shares its message with the other refusals in this file.
                            this.PostToDispatcher(Settings.Default.StatusmeldungVLOK);
                        }
                    }
                    else
                    {
                        this.PostToDispatcher(Settings.Default.StatusmeldungVLFehler);
                    }
                    // Posted on both branches so the status line always returns to "ready" after a
                    // completed exchange.
                    this.PostToDispatcher(Settings.Default.StatusmeldungReady);
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(Settings.Default.StatusmeldungGeratGetrennt);
            }
        }

        private void Revision_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                lock (this.syncRoot)
                {
                    this.PostToDispatcher(Settings.Default.StatusmeldungKabelPruefen);
                    TransferHelper connection = this.EstablishConnection();
                    this.usbConnection.ClearAllMessages(connection);
                    this.usbConnection.RequestIdentifyWithStatus(connection);
                    TransferHelper transferHelper = connection;
                    if (this.usbConnection.IsSuccessful(transferHelper, (byte)12))
                    {
                        byte command;
                        // The revision variant selects the request byte: 86 for the support check,
                        // 73 for the plain revision query.
                        if (this.IsRevidStuetzenPruefung())
                        {
                            command = (byte)86;
                        }
                        else
                        {
                            command = (byte)73;
                        }
                        if (this.usbConnection.IsMessageOK(transferHelper, command))
                        {
                            this.PostToDispatcher(this.IsRevidStuetzenPruefung() ? Settings.Default.StatusmeldungStuetzenPruefungLimit : Settings.Default.StatusmeldungGreenLightInfo);
                            // Level-2 functions are enabled only after a successful support check,
                            // never after the plain revision query.
                            this.EnableApplicationLev2Level((this.IsRevidStuetzenPruefung() ? 1 : 0) == 1);
                        }
                        else
                        {
                            this.PostToDispatcher(Settings.Default.StatusmeldungVLOK);
                        }
                    }
                    else
                    {
                        this.PostToDispatcher(Settings.Default.StatusmeldungVLFehler);
                    }
                    this.PostToDispatcher(Settings.Default.StatusmeldungReady);
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(Settings.Default.StatusmeldungGeratGetrennt);
            }
        }

        private void Akkutausch_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                lock (this.syncRoot)
                {
                    this.PostToDispatcher(Settings.Default.StatusmeldungKabelPruefen);
                    TransferHelper connection = this.EstablishConnection();
                    this.usbConnection.ClearAllMessages(connection);
                    this.usbConnection.RequestIdentifyWithStatus(connection);
                    TransferHelper transferHelper1 = connection;
                    if (this.usbConnection.IsSuccessful(transferHelper1, (byte)12))
                    {
                        // The battery-exchange check sends no extra command byte; the SROB reply
                        // alone decides between "memory OK" and the refusal message.
                        this.PostToDispatcher(this.usbConnection.Request_SROB(transferHelper1) ? Settings.Default.StatusmeldungSpeicherOK : Settings.Default.StatusmeldungVLOK);
                    }
                    else
                    {
                        this.PostToDispatcher(Settings.Default.StatusmeldungVLFehler);
                    }
                    this.PostToDispatcher(Settings.Default.StatusmeldungReady);
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(Settings.Default.StatusmeldungGeratGetrennt);
            }
        }

        private void Wartung_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }

        private void Wartung_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                lock (this.syncRoot)
                {
                    this.PostToDispatcher(Settings.Default.StatusmeldungKabelPruefen);
                    TransferHelper connection = this.EstablishConnection();
                    this.usbConnection.ClearAllMessages(connection);
                    this.usbConnection.RequestIdentifyWithStatus(connection);
                    TransferHelper transferHelper = connection;
                    if (this.usbConnection.IsSuccessful(transferHelper, (byte)12))
                    {
                        // Maintenance mode is reported only for devices that IsVersion2 accepts;
                        // others get the refusal message.
                        this.PostToDispatcher(this.usbConnection.IsVersion2(transferHelper) ? Settings.Default.StatusmeldungWartungsmodusBefehl : Settings.Default.StatusmeldungVLOK);
                    }
                    else
                    {
                        this.PostToDispatcher(Settings.Default.StatusmeldungVLFehler);
                    }
                    this.PostToDispatcher(Settings.Default.StatusmeldungReady);
                }
            }
            catch (Exception)
            {
                this.PostToDispatcher(Settings.Default.StatusmeldungGeratGetrennt);
            }
        }

        private void Rücksetzen_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }
    }
}
