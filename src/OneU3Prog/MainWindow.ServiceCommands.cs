/*
 * Runs device service commands from WPF routed commands: the lamp test, revision, battery exchange
 * and maintenance mode, plus the version dialog and the CanExecute checks. Each Executed handler
 * holds syncRoot, posts a cable-check status and builds a fresh TransferHelper on the shared USB
 * stream. It then flushes stale input and runs the startup handshake before sending its single
 * command and posting the result status and Ready. LampeOn and RevisionOn are window state that
 * changes only when the device acknowledges. Any exception along the way ends in the disconnected
 * status instead.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneZo.Transfer;
using MahApps.Metro.Controls;
using OneU3Prog.Properties;
using USBCS;

namespace OneU3Prog
{
    public partial class MainWindow : MetroWindow
    {
        private void ShowProgInfo_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // The version dialog needs neither a device nor a project, so it is always enabled.
            e.CanExecute = true;
        }

        private void ShowProgInfo_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // FirstOrDefault combined with the as cast gives null when the assembly has no
            // file-version attribute, and in that case no dialog is shown at all.
            var attribute = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false).FirstOrDefault() as AssemblyFileVersionAttribute;
            if (attribute != null)
            {
                ShowMessageBox(true, false, false, false, string.Format("Alnezo(GUI) Ver. {0}", attribute.Version), Properties.Resources.Info);
            }
        }

        private void Lampentest_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Uses the same CanCloseWindow gate as Wartung and Rücksetzen, so these commands are
            // enabled or disabled together.
            e.CanExecute = CanCloseWindow();
        }

        private void Lampentest_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Every handler here locks syncRoot around the whole exchange, so two service
                // commands never interleave on the single USB stream that all their helpers share.
                lock (this.syncRoot)
                {
                    // Posted first, so the cable-check text is visible while connecting and
                    // handshaking, which may take time or throw.
                    this.PostToDispatcher(Settings.Default.StatusmeldungKabelPruefen);
                    TransferHelper connection = this.EstablishConnection();
                    // Discards bytes still buffered from an earlier exchange, so the startup
                    // handshake reads only the reply to its own request.
                    connection.IhexCommandLayer.FlushReceiveBuffer();
                    // A false result means the device did not complete the handshake; no command
                    // is sent then and the VLFehler status follows.
                    bool identified = connection.StartupCommunication();
                    TransferHelper transferHelper = connection;
                    if (identified)
                    {
                        byte command;
                        // The lamp test is switched on and off in turn: LampeOn decides the request
                        // byte, 0xfe (on) while it is off, 0xff (off) otherwise; the same check then
                        // picks the status text and the new LampeOn state below.
                        if (!this.LampeOn)
                        {
                            command = (byte)0xfe;
                        }
                        else
                        {
                            command = (byte)0xff;
                        }
                        // When the device does not acknowledge, LampeOn keeps its value, so the
                        // next press sends the same byte again.
                        if (transferHelper.SendLampentestCommand(command))
                        {
                            // The message is chosen from LampeOn before it is flipped on the next
                            // line; swapping these two lines would swap the two messages.
                            this.PostToDispatcher(!this.LampeOn ? Settings.Default.StatusmeldungLampentest : Settings.Default.StatusmeldungRotlampentest);
                            // Sets true only when the lamp test was off; the comparison with 1 adds
                            // nothing to that.
                            this.LampeOn = (!this.LampeOn ? 1 : 0) == 1;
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
                    // Ready is posted after both the success and the failure branch, but not after
                    // an exception, which leaves the disconnected status showing.
                    this.PostToDispatcher(Settings.Default.StatusmeldungReady);
                }
            }
            catch (Exception)
            {
                // Catches failures from connecting, handshaking or sending alike; LampeOn is not
                // changed here, and the lock statement has already released syncRoot.
                this.PostToDispatcher(Settings.Default.StatusmeldungGeratGetrennt);
            }
        }

        /// <summary>
        /// Same connect, flush and handshake sequence as the lamp test, with RevisionOn as its
        /// toggled state.
        /// </summary>
        private void Revision_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                lock (this.syncRoot)
                {
                    this.PostToDispatcher(Settings.Default.StatusmeldungKabelPruefen);
                    TransferHelper connection = this.EstablishConnection();
                    connection.IhexCommandLayer.FlushReceiveBuffer();
                    bool identified = connection.StartupCommunication();
                    TransferHelper transferHelper = connection;
                    if (identified)
                    {
                        byte command;
                        // Revision is switched on and off in turn: RevisionOn selects the request
                        // byte, 86 while it is off, 73 otherwise.
                        if (!this.RevisionOn)
                        {
                            command = (byte)86;
                        }
                        else
                        {
                            command = (byte)73;
                        }
                        // Trace: with RevisionOn false, byte 86 is sent; on acknowledgement
                        // StuetzenPruefungLimit is shown and RevisionOn becomes true. The next
                        // call sends 73, shows GreenLightInfo and resets it to false.
                        if (transferHelper.SendRevisionCommand(command))
                        {
                            this.PostToDispatcher(!this.RevisionOn ? Settings.Default.StatusmeldungStuetzenPruefungLimit : Settings.Default.StatusmeldungGreenLightInfo);
                            // RevisionOn becomes true only after switching on, never after switching
                            // off.
                            this.RevisionOn = (!this.RevisionOn ? 1 : 0) == 1;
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

        /// <summary>
        /// Keeps no toggled state, so repeated calls send the identical command each time.
        /// </summary>
        private void Akkutausch_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                lock (this.syncRoot)
                {
                    this.PostToDispatcher(Settings.Default.StatusmeldungKabelPruefen);
                    TransferHelper connection = this.EstablishConnection();
                    connection.IhexCommandLayer.FlushReceiveBuffer();
                    bool identified = connection.StartupCommunication();
                    TransferHelper transferHelper1 = connection;
                    if (identified)
                    {
                        // The battery-exchange command sends no extra command byte; its acknowledgement
                        // alone decides between "memory OK" and the refusal message.
                        this.PostToDispatcher(transferHelper1.SendAkkutauschCommand() ? Settings.Default.StatusmeldungSpeicherOK : Settings.Default.StatusmeldungVLOK);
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
                // As in the other handlers, only the disconnected status is posted here, and Ready
                // is skipped.
                this.PostToDispatcher(Settings.Default.StatusmeldungGeratGetrennt);
            }
        }

        private void Wartung_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Shares the CanCloseWindow gate with the other service commands.
            e.CanExecute = CanCloseWindow();
        }

        /// <summary>
        /// Same sequence as the battery exchange, with its own acknowledgement message and no state
        /// kept between calls.
        /// </summary>
        private void Wartung_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                lock (this.syncRoot)
                {
                    this.PostToDispatcher(Settings.Default.StatusmeldungKabelPruefen);
                    TransferHelper connection = this.EstablishConnection();
                    connection.IhexCommandLayer.FlushReceiveBuffer();
                    bool identified = connection.StartupCommunication();
                    TransferHelper transferHelper = connection;
                    if (identified)
                    {
                        // Maintenance mode is reported only when the device acknowledges the command;
                        // otherwise the refusal message follows.
                        this.PostToDispatcher(transferHelper.SendWartungCommand() ? Settings.Default.StatusmeldungWartungsmodusBefehl : Settings.Default.StatusmeldungVLOK);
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
            // Enabled under the same CanCloseWindow condition as the lamp test and maintenance
            // commands.
            e.CanExecute = CanCloseWindow();
        }

        /// <summary>
        /// A new TransferHelper on the stream of the current USB connection; the service commands
        /// each take their own.
        /// </summary>
        private TransferHelper EstablishConnection()
        {
            // Each call wraps the one usbConnection.UsbStream in a new helper and passes this
            // window to it; since every helper shares that stream, callers hold syncRoot for as
            // long as they use it.
            return new TransferHelper(this.usbConnection.UsbStream, this);
        }
    }
}
