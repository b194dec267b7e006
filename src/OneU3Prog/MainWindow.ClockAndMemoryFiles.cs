/*
 * Sets the device clock over the USB link from the date and time chosen in the window, and writes
 * or reads the three event lists shown in AmemListView, EmemListView and DmemListView as XML
 * files. The clock command holds syncRoot while it starts communication and checks the link and
 * the device. It then hands the actual send to the UI dispatcher. Each save serializes a list's
 * Ereignis items to a new file, and each load replaces a list's ItemsSource with a file's
 * contents; both return an MD5 of the XML text through an out parameter. Status and error texts go
 * out through PostToDispatcher as resource strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using System.Xml.Serialization;

using OneU3Prog;
using USBCS;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using IntelHexComm.Structures;


using MahApps.Metro.Controls;
using AlneZo.Transfer;


namespace OneU3Prog
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Besides the start message, each run posts one outcome text: not connected, device not
        /// answering, the queued send's result, or the catch text for any exception during setup.
        /// </summary>
        private void SetTimeAndDate_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Passing lockTaken by ref lets the finally block release syncRoot only if Enter
            // actually took it, even when an exception interrupts the acquisition.
            bool lockTaken = false;
            try
            {
                Monitor.Enter(syncRoot,ref lockTaken);
                PostToDispatcher(string.Format(Properties.Resources.StartCommunicationSetDateTime));
                TransferHelper transferHelper = new TransferHelper(usbConnection.UsbStream, this);
                // Starts the communication first, so whether the device answers is known before
                // it is tested below.
                bool devicePresent = transferHelper.StartupCommunication();
                // The connection is tested after the startup attempt, so a disconnected link still
                // runs StartupCommunication and then reports SetDateTime_Error, whatever
                // devicePresent holds.
                if (usbConnection.IsConnected())
                {
                    if(devicePresent)
                    {
                        // The clock value is read here, inside the try, so a missing date throws
                        // into the catch below instead of inside the queued action.
                        uint clockTimeSeconds = GetClockTimeSeconds();
                        // The action posts SetDateTimeOK or SetDateTime_Error depending on the
                        // command's result. An exception thrown while it runs is not caught by
                        // this method's catch, because it runs after this method has returned.
                        var thread =new Action(() => PostToDispatcher(transferHelper.SendClockTimeCommand(clockTimeSeconds) ? Properties.Resources.SetDateTimeOK : Properties.Resources.SetDateTime_Error));
                        // The clock command is queued on the UI dispatcher and not awaited.
                        // syncRoot is released before it runs, so the lock covers only setup and
                        // the checks.
                        var dispatcherOperation = Application.Current.Dispatcher.BeginInvoke(thread, DispatcherPriority.Normal);
                    }
                    else
                    {
                        PostToDispatcher(Properties.Resources.ErrorSendSOC);
                    }
                }
                else
                {
                    PostToDispatcher(Properties.Resources.SetDateTime_Error);
                }
            }
            catch (Exception)
            {
               // This covers failures in the startup call, the clock read and the queueing,
               // including the InvalidOperationException raised when DateInput has no selected
               // date.
               PostToDispatcher(Properties.Resources.SetDateTimeMassiv_Error);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// The date of DateInput plus the time of ClockTimePicker, as seconds from the panel's
        /// time origin. Throws when no date is chosen.
        /// </summary>
        private uint GetClockTimeSeconds()
        {
            DateTime origin;
            SYLELIA.NW.GLOBAL_ZEIT.init(out origin);
            // Only the date part of DateInput is kept, so any time of day stored in it is replaced
            // by the picker's time.
            DateTime clockTime = DateInput.SelectedDate.Value.Date + ClockTimePicker.SelectedTime;
            // The cast drops the fraction of a second; for example, a moment one day, one minute
            // and 30.7 seconds after origin gives 86400 + 60 + 30 = 86490.
            return (uint)(clockTime - origin).TotalSeconds;
        }

        #region file save and load

        /// <summary>
        /// Returns false and leaves _md5 empty when the list has no source or no Ereignis items;
        /// items of other types are skipped rather than written.
        /// </summary>
        public bool SaveAMEM(string _fileName, out string _md5)
        {
            _md5 = "";
            if (AmemListView.ItemsSource != null && AmemListView.ItemsSource.OfType<Ereignis>().Any())
            {
                XmlSerializer ser = new XmlSerializer(typeof(List<Ereignis>));
                // File.Create truncates an existing file, so a save replaces the previous contents
                // entirely.
                using (FileStream file = File.Create(_fileName))
                {
                    ser.Serialize(file, AmemListView.ItemsSource.OfType<Ereignis>().ToList());
                    // Rewinding after serialization lets the same stream be read back, so the hash
                    // covers the text just written; disposing the reader also closes the file.
                    file.Seek(0, SeekOrigin.Begin);
                    using (StreamReader sr = new StreamReader(file))
                    {
                        _md5 = CalculateMD5(sr.ReadToEnd());
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Needs an existing path that has an extension. For any other path, and for any exception
        /// such as malformed XML, it posts the error text, returns false and leaves _md5 empty.
        /// </summary>
        private bool LoadAmem(string _fileName, out string _md5)
        {
            _md5 = "";
            try
            {
                if (File.Exists(_fileName))
                {
                    if (Path.HasExtension(_fileName))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<Ereignis>));
                        StreamReader reader = new StreamReader(_fileName);

                        List<Ereignis> readEreignis = (List<Ereignis>)serializer.Deserialize(reader);
                        // The list's previous contents are discarded and replaced by the items
                        // read from the file.
                        AmemListView.ItemsSource = readEreignis;

                        // The underlying stream is rewound so the hash is taken over the file's
                        // text after deserialization has already consumed it.
                        reader.BaseStream.Seek(0, SeekOrigin.Begin);

                        _md5 = CalculateMD5(reader.ReadToEnd());

                        reader.Close();
                        PostToDispatcher(Properties.Resources.OpenAmemFileAndImportData_OK + _fileName);
                        return true;
                    }
                }
                PostToDispatcher(Properties.Resources.OpenAmemFileAndImportData_Error + _fileName);
                return false;
            }
            catch (Exception)
            {
                PostToDispatcher(Properties.Resources.OpenAmemFileAndImportData_Error + _fileName);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveAMEM for EmemListView, with the empty check written as an
        /// early return.
        /// </summary>
        public bool SaveEMEM(string _fileName, out string _md5)
        {
            _md5 = "";
            if (EmemListView.ItemsSource == null || !EmemListView.ItemsSource.OfType<Ereignis>().Any())
            { 
                return false; 
            }
            {
                XmlSerializer ser = new XmlSerializer(typeof(List<Ereignis>));
                using (FileStream file = File.Create(_fileName))
                {
                    ser.Serialize(file, EmemListView.ItemsSource.OfType<Ereignis>().ToList());
                    file.Seek(0, SeekOrigin.Begin);
                    using (StreamReader sr = new StreamReader(file))
                    {
                        _md5 = CalculateMD5(sr.ReadToEnd());
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Follows the same flow as LoadAmem, but fills EmemListView and posts the Emem messages.
        /// </summary>
        private bool LoadEmem(string _fileName, out string _md5)
        {
            _md5 = "";
            try
            {
                if (File.Exists(_fileName))
                {
                    if (Path.HasExtension(_fileName))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<Ereignis>));
                        StreamReader reader = new StreamReader(_fileName);

                        List<Ereignis> readEreignis = (List<Ereignis>)serializer.Deserialize(reader);
                        EmemListView.ItemsSource = readEreignis;
                        reader.BaseStream.Seek(0, SeekOrigin.Begin);
                        _md5 = CalculateMD5(reader.ReadToEnd());

                        reader.Close();

                        PostToDispatcher(Properties.Resources.OpenEmemFileAndImportData_OK + _fileName);
                        return true;
                    }
                }
                PostToDispatcher(Properties.Resources.OpenEmemFileAndImportData_Error + _fileName);
                return false;
            }
            catch (Exception)
            {
                PostToDispatcher(Properties.Resources.OpenEmemFileAndImportData_Error + _fileName);
                return false;
            }
        }
        /// <summary>
        /// Follows the same flow as LoadAmem, but fills DmemListView and posts the Dmem messages.
        /// </summary>
        private bool LoadDmem(string _fileName, out string _md5)
        {
            _md5 = "";
            try
            {
                if (File.Exists(_fileName))
                {
                    if (Path.HasExtension(_fileName))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<Ereignis>));
                        StreamReader reader = new StreamReader(_fileName);

                        List<Ereignis> readEreignis = (List<Ereignis>)serializer.Deserialize(reader);
                        DmemListView.ItemsSource = readEreignis;
                        reader.BaseStream.Seek(0, SeekOrigin.Begin);
                        _md5 = CalculateMD5(reader.ReadToEnd());

                        reader.Close();

                        PostToDispatcher(Properties.Resources.OpenDmemFileAndImportData_OK + _fileName);
                        return true;
                    }
                }
                PostToDispatcher(Properties.Resources.OpenDmemFileAndImportData_Error + _fileName);
                return false;
            }
            catch (Exception)
            {
                PostToDispatcher(Properties.Resources.OpenDmemFileAndImportData_Error + _fileName);
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as SaveAMEM for DmemListView, returning false with an empty _md5
        /// when there is nothing to save.
        /// </summary>
        public bool SaveDMEM(string _fileName, out string _md5)
        {
            _md5 = "";
            if (DmemListView.ItemsSource == null || !DmemListView.ItemsSource.OfType<Ereignis>().Any())
            {
                return false;
            }            
            {
                XmlSerializer ser = new XmlSerializer(typeof(List<Ereignis>));
                using (FileStream file = File.Create(_fileName))
                {
                    ser.Serialize(file, DmemListView.ItemsSource.OfType<Ereignis>().ToList());
                    file.Seek(0, SeekOrigin.Begin);
                    using (StreamReader sr = new StreamReader(file))
                    {
                        _md5 = CalculateMD5(sr.ReadToEnd());
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// The text is encoded as UTF-8 and hashed; the 16 bytes come back as dash-separated hex
        /// pairs.
        /// </summary>
        private static string CalculateMD5(string _text)
        {
            // A new MD5 instance is created on each call, and BitConverter writes the hex digits
            // in uppercase.
            return BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(_text)));
        }

        /// <summary>
        /// The same hash over the bytes from the stream's position to its end.
        /// </summary>
        private static string CalculateMD5(Stream _stream)
        {
            return BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(_stream));
        }
       #endregion
    }
}
