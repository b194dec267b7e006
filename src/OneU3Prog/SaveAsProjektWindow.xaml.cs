using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using File = System.IO.File;
using Path = System.IO.Path;

namespace OneU3Prog
{
    /// <summary>
    ///     Interaktionslogik für SaveAsProjektWindow.xaml
    /// </summary>
    public partial class SaveAsProjektWindow : MetroWindow
    {
        #region member

        public static RoutedCommand SaveProj_Command = new RoutedCommand();
        public static RoutedCommand CancelSaveProj_Command = new RoutedCommand();
        public static RoutedCommand OpenFolder_Command = new RoutedCommand();

        private readonly MainWindow thisMainWindow;
        private string[] extractDirFile;

        #endregion

        /// <summary>
        /// The config lines count as a stored project only when there are exactly two; the first is
        /// used as the folder.
        /// </summary>
        public SaveAsProjektWindow(string[] _configLines, MainWindow _mainWindow)
        {
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(SaveProj_Command, SaveProj_Command_Executed, SaveProj_Command_Enabled));
            CommandBindings.Add(new CommandBinding(CancelSaveProj_Command, CancelSaveProj_Command_Executed,
                                                   CancelSaveProj_Command_Enabled));
            CommandBindings.Add(new CommandBinding(OpenFolder_Command, OpenFolder_Command_Executed, OpenFolder_Command_Enabled));
            extractDirFile = _configLines;
            thisMainWindow = _mainWindow;

            //Projekt Datei
            if (extractDirFile.Count() == 2)
            {
                FolderTextBox.Text = extractDirFile[0];
            }
            //Wenn  der Projekt Name in der Toolstrip sich nicht leer ist.
            if (thisMainWindow.m_ProjektName != "")
            {
                NameTextBox.Text = thisMainWindow.m_ProjektName;
            }
        }

        private void OpenFolder_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void OpenFolder_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();

            // This value is always overwritten on the next line, so the settings folder never
            // reaches the dialog.
            folderBrowserDialog1.SelectedPath = Properties.Settings.Default.Project_MasterDir;
            // Starts in the stored project folder, otherwise at the root of the system drive.
            folderBrowserDialog1.SelectedPath = extractDirFile.Count() == 2
                                                    ? extractDirFile[0]
                                                    : Path.GetPathRoot(Environment.SystemDirectory);


            System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();

            // On cancel the folder text is left unchanged.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                FolderTextBox.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void CancelSaveProj_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void CancelSaveProj_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        ///     Wenn Projektname Anwählt ist
        ///     SaveProj_Command von true
        ///     ansonsten
        ///     false
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveProj_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Saving needs a folder of at least 2 characters and a name of at least 3; "C:" with
            // "abc" is enabled, "C" or "ab" is not.
            e.CanExecute = FolderTextBox.Text.Length > 1 ? NameTextBox.Text.Length > 2 : false;
        }

        /// <summary>
        ///     Funktion zum Schreiben der Projekt Dateien im angewählten Pfad
        ///     mit dem Namen tbProjname.Text(SaveAsWindow) in die toolStripStatusLabelProjektName.Text(MainWindow)
        ///     und speichert dann den Projektname als Aktuelle in die Defaultsettings.
        ///     Schlißt des SaveAsWindow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveProj_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //SaveName auf true, da wir hier eine neu Datei erstellen.
            thisMainWindow.Save_SaveAs_OneU3Project(FolderTextBox.Text, NameTextBox.Text, true);

            // DialogResult true tells the caller the project was written; cancel closes without
            // setting it, so ShowDialog returns false.
            DialogResult = true;
            Close();
        }
    }
}
