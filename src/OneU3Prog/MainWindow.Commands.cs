/*
 * Connects the main window's routed commands to their handlers and holds several of those
 * handlers. RegisterCommands adds one CommandBinding per command. WPF then calls the matching
 * _Enabled handler to decide whether a bound control is enabled, and the _Executed handler when
 * the command is invoked. Reading all asks for confirmation, collects the indices of the checked
 * rows in LV_StatusOneU3 and hands them to a new BackgroundWorker. Writing all first passes
 * VerifyProject and then starts a worker that runs writeKdfAndZusDatWorker_DoWork.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;

using MahApps.Metro.Controls;


namespace OneU3Prog
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Must run before any control can execute these commands on this window. Each Add pairs
        /// one routed command with its execute and can-execute handlers, so a new command needs
        /// both handlers and one line here.
        /// </summary>
        private void RegisterCommands()
        {
            base.CommandBindings.Add(new CommandBinding(ReadOneU3All_Command, this.ReadOneU3All_Command_Executed, this.ReadOneU3All_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(WriteOneU3All_Command, this.WriteOneU3All_Command_Executed, this.WriteOneU3All_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(NewOneU3Project_Command, this.NewOneU3Project_Command_Executed, this.NewOneU3Project_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(LoadOneU3Project_Command, this.LoadOneU3Project_Command_Executed, this.LoadOneU3Project_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(SaveOneU3Project_Command, this.SaveOneU3Project_Command_Executed, this.SaveOneU3Project_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(SaveAsOneU3Project_Command, this.SaveAsOneU3Project_Command_Executed, this.SaveAsOneU3Project_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ChancelReadOneU3All_Command, this.ChancelReadOneU3All_Command_Executed, this.ChancelReadOneU3All_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(CloseProgramm_Command, this.CloseProgramm_Command_Executed, this.CloseProgramm_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ReadAMEM_Command, this.ReadAMEM_Command_Executed, this.ReadAMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(SaveAMEM_Command, this.SaveAMEM_Command_Executed, this.SaveAMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ReadEMEM_Command, this.ReadEMEM_Command_Executed, this.ReadEMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(SaveEMEM_Command, this.SaveEMEM_Command_Executed, this.SaveEMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(LoadEMEM_Command, this.LoadEMEM_Command_Executed, this.LoadEMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(DeleteEMEM_Command, this.DeleteEMEM_Command_Executed, this.DeleteEMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ReadDMEM_Command, this.ReadDMEM_Command_Executed, this.ReadDMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(SaveDMEM_Command, this.SaveDMEM_Command_Executed, this.SaveDMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(LoadDMEM_Command, this.LoadDMEM_Command_Executed, this.LoadDMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(DeleteDMEM_Command, this.DeleteDMEM_Command_Executed, this.DeleteDMEM_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(WriteFirmware_Command, this.WriteFirmware_Command_Executed, this.WriteFirmware_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ReadKDF_Command, this.ReadKDF_Command_Executed, this.ReadKDF_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(LoadKDF_Command, this.LoadKDF_Command_Executed, this.LoadKDF_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(WriteKDF_Command, this.WriteKDF_Command_Executed, this.WriteKDF_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(SaveKDF_Command, this.SaveKDF_Command_Executed, this.SaveKDF_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ShowDevState_Command, this.ShowDevState_Command_Executed, this.ShowDevState_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ShowBMZState_Command, this.ShowBMZState_Command_Executed, this.ShowBMZState_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ShowState_Command, this.ShowState_Command_Executed, this.ShowState_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ShowZusatzDat_Command, this.ShowZusatzDat_Command_Executed, this.ShowZusatzDat_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(WriteZusatzDat_Command, this.WriteZusatzDat_Command_Executed, this.WriteZusatzDat_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ReadAllStats_Command, this.ReadAllStats_Command_Executed, this.ReadAllStats_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ShowProgInfo_Command, this.ShowProgInfo_Command_Executed, this.ShowProgInfo_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(Lampentest_Command, this.Lampentest_Command_Executed, this.Lampentest_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(Revision_Command, this.Revision_Command_Executed, this.Revision_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(Akkutausch_Command, this.Akkutausch_Command_Executed, this.Akkutausch_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(Wartung_Command, this.Wartung_Command_Executed, this.Wartung_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(Rücksetzen_Command, this.Rücksetzen_Command_Executed, this.Rücksetzen_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(RücksetzenEV_Command, this.RücksetzenEV_Command_Executed, this.RücksetzenEV_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(SetTimeAndDate_Command, this.SetTimeAndDate_Command_Executed, this.SetTimeAndDate_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(ConfigFTDI_Command, this.ConfigFTDI_Command_Executed, this.ConfigFTDI_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(SetActSystemTime_Command, this.SetActSystemTime_Command_Executed, this.SetActSystemTime_Command_Enabled));
            base.CommandBindings.Add(new CommandBinding(GetTime_Command, this.GetTime_Command_Executed, this.GetTime_Command_Enabled));
        }

        /// <summary>
        /// The FTDI configuration command is enabled whenever NumberOfInstances is non-zero. With
        /// 0, every control bound to it stays disabled.
        /// </summary>
        private void ConfigFTDI_Command_Enabled(object sender, CanExecuteRoutedEventArgs e){ e.CanExecute = (NumberOfInstances != 0); }

        /// <summary>
        /// Reading all uses the same CanCloseWindow test as creating a new project, so both
        /// commands are enabled and disabled under the same conditions.
        /// </summary>
        private void ReadOneU3All_Command_Enabled(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = CanCloseWindow(); }

        private void ReadOneU3All_Command_Executed(object sender, ExecutedRoutedEventArgs e)     // Command: Read OneU3 / All
        {
            // The warning text is the current project name followed directly by the resource
            // string, with no separator added here.
            string InfoMessage = m_ProjektName + Properties.Resources.ReadOneU3AllOverwriteFile;
            // The four flags passed to ShowMessageBox come from comparing NumberOfInstances with
            // 0, 1, 2 and 3. For example, NumberOfInstances = 2 gives true, true, false, false.
            MetroMessageBox.METROMESSAGEBOX_RESULT result = ShowMessageBox((NumberOfInstances > 0), (NumberOfInstances > 1), (NumberOfInstances > 2),(NumberOfInstances > 3), InfoMessage, Properties.Resources.Warning);
            // Only the first button (OK) starts the read. Any other result leaves everything unchanged.
            if (result == MetroMessageBox.METROMESSAGEBOX_RESULT.OK)
            {
                // j counts the checked rows and is also the next free slot in arrayOfLVI.
                int j = 0;
                // The array is sized for the case where every row is checked, and it is trimmed
                // after the loop.
                int[] arrayOfLVI = new int[LV_StatusOneU3.Items.Count];
                // The loop walks the list view items, each row being a checkbox.
                for (int i = 0; i < LV_StatusOneU3.Items.Count; i++)
                {
                    // Each item is cast straight to CheckBox, so the list must hold only CheckBox
                    // items or the cast throws InvalidCastException.
                    if (((CheckBox)LV_StatusOneU3.Items[i]).IsChecked.Value)
                    {
                        arrayOfLVI[j] = i;
                        j++;
                    }
                }
                // With five rows and rows 1 and 3 checked, the array is {1, 3, 0, 0, 0} before the
                // resize and {1, 3} after it. With nothing checked, it becomes empty and is still
                // passed to the worker.
                System.Array.Resize(ref arrayOfLVI, j);
                // The flag is cleared before the worker starts, so it is already false for the
                // whole time the read runs.
                Activate_Main_SwitchButton = false; // Bettribsart anzeigen
                // A new worker is created for each read. WorkerSupportsCancellation must be true
                // for a CancelAsync request on readOneU3AllWorker to be accepted.
                readOneU3AllWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
                readOneU3AllWorker.DoWork += new DoWorkEventHandler(readOneU3AllWorker_DoWork);
                readOneU3AllWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(readOneU3AllWorker_RunWorkerCompleted);
                // The index array becomes the DoWork argument, so readOneU3AllWorker_DoWork
                // receives it as e.Argument and runs off the UI thread. RunWorkerCompleted is
                // raised after DoWork returns.
                readOneU3AllWorker.RunWorkerAsync(arrayOfLVI);
            }
        }

        private void WriteOneU3All_Command_Executed(object sender, ExecutedRoutedEventArgs e) // Command: Write OneU3 / All
        {
            // The write starts only when VerifyProject returns the first button (OK). Any other answer
            // writes nothing.
            if (VerifyProject() == MetroMessageBox.METROMESSAGEBOX_RESULT.OK)
            {
                // The new worker is stored in kdfWorker before it starts, with cancellation
                // support enabled, so other code can reach the running write through that field.
                kdfWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
                StartWriteWorker(kdfWorker);
            }
        }
        
        /// <summary>
        /// Attaches only the DoWork handler and starts the worker with no argument, and no
        /// RunWorkerCompleted handler is attached here. The worker passed in must not be busy,
        /// because RunWorkerAsync throws InvalidOperationException on a running worker. Passing the
        /// same worker twice would also run the DoWork handler twice per start.
        /// </summary>
        private void StartWriteWorker(BackgroundWorker ww) // write KDF and Zusatz.dat 
        { 
            ww.DoWork += new DoWorkEventHandler(writeKdfAndZusDatWorker_DoWork);
            ww.RunWorkerAsync();
        }


        /// <summary>
        /// Uses the same CanCloseWindow test as reading all, so a new project can be started only
        /// in the states where reading all is also allowed.
        /// </summary>
        private void NewOneU3Project_Command_Enabled(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = CanCloseWindow(); }
    }
}
