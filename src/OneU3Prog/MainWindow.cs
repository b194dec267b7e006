/*
 * Sets up the main program window and its device link. The instance constructor reads command-line
 * switches, loads configuration and window placement, builds the XAML controls, and starts two
 * dispatcher timers. It then wires USB connection events, prepares enum display helpers and binds
 * controls to the window itself. The static constructor runs once before any instance and creates
 * the routed commands and the log-file flags. SaveSettings rebinds the eight channel grids to the
 * four channel lists, first filling any empty list with defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Threading;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Resources;

using MahApps.Metro.Controls;
using System.Windows.Data;

using IntelHexComm;
using IntelHexComm.Structures;
using System.Security.Cryptography;
using System.IO.Ports;
using SYLELIA.BASIS;
using OneU3Prog.Properties;
using OneU3Prog.Transfer;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Binding = System.Windows.Data.Binding;
using MenuItem = System.Windows.Controls.MenuItem;
using USBCS;
using System.Collections.Concurrent;

namespace OneU3Prog
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    ///
    /// One3U-Programm-Klasse
    /// </summary>
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public MainWindow()
        {
            // Created before anything else in the constructor, so it exists before any event
            // handler or timer wired below can run.
            syncRoot = new object();
            configOutputPath = "";

            // Command line arguments
            foreach (String arg in Environment.GetCommandLineArgs())
            {
                // Each argument must match a case exactly, including letter case; anything else is
                // ignored. The first element of GetCommandLineArgs is the program path, which
                // matches no case. The cases only set flags to false or set the culture, so their
                // order on the command line does not matter. "-Not_EMEM_DMEM_CheckSum" also turns
                // off the system time check.
                switch (arg)
                {
                    // Sprache einstellen
                    case "de-DE": Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"); break;
                    // Disable SysTime-Check
                    case "-Not_CheckSysTime": m_CheckSysTime = false; break;
                    // Disable SysTime-Check, EMEM and DMEM checksum check
                    case "-Not_EMEM_DMEM_CheckSum": m_CheckSysTime = false; m_EMEM_DMEM_CheckSum = false; break;
                }
            }
            // These three steps run before InitializeComponent, so any window size or position
            // they set is in place before the controls are built.
            ResolveConfigPath();
            LoadConfigLines();
            RestoreWindowPlacement();
            // Builds the named XAML controls; every later line that touches MainGrid2,
            // DetailsExpander, ClockTimePicker, comboBoxG and the other controls depends on this
            // having run first.
            InitializeComponent();
            PostToDispatcher(Settings.Default.Language);
            Title = "";
            m_EditorMergeState = EDITOR_MERGE_STATE.NONE;
            // A DispatcherTimer raises Tick on the UI thread, so m_ClockTimer_Tick runs every 100
            // ms and may touch controls directly.
            refreshTimer = new System.Windows.Threading.DispatcherTimer();
            refreshTimer.Interval = TimeSpan.FromMilliseconds(100);
            refreshTimer.Tick += new EventHandler(m_ClockTimer_Tick);
            refreshTimer.Start();

            RegisterCommands();

            // The manager is given one supported description string and four event handlers before
            // anything else uses it.
            usbConnection = new USBConnectionManagement();
            usbConnection.AddSupportedDescription("054C04D8");
            usbConnection.WorkingStateChanged += m_usbConnection_WorkingStateChanged;
            usbConnection.ConnectionChanged += m_usbConnection_ConnectionChanged;
            usbConnection.DeviceListChanged += m_usbConnection_DeviceListChanged;
            usbConnection.ReadDeviceInfo += m_usbConnection_ReadDeviceInfo;

            // The array has one slot per grid row, but only rows 1 and 2 are saved here, so slot 0
            // keeps its default. MainGrid2 must have at least three rows, or indexing [2] throws.
            gridLengths = new GridLength[MainGrid2.RowDefinitions.Count];
            gridLengths[1] = MainGrid2.RowDefinitions[1].Height;
            gridLengths[2] = MainGrid2.RowDefinitions[2].Height;

            // Called once so the row matches the expander's starting state; after that, the two
            // handlers keep it in step on each expand or collapse.
            UpdateExpanderRow(DetailsExpander);
            DetailsExpander.Expanded += new RoutedEventHandler(ExpandedOrCollapsed);
            DetailsExpander.Collapsed += new RoutedEventHandler(ExpandedOrCollapsed);

            // With the window as DataContext, XAML bindings resolve against its own properties,
            // and INotifyPropertyChanged lets them refresh.
            this.DataContext = this;
            deviceVersionHelper = new DeviceVersionHelper();

            // InvalidateRequerySuggested timer -------------------------
            statusTimer = new DispatcherTimer();
            // This second timer ticks every 500 ms, separate from the 100 ms refreshTimer.
            statusTimer.Tick += InvalidateRequerySuggested_Timer_Tick;
            statusTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            statusTimer.Start();

            // Each cast to IList<string> throws InvalidCastException if DisplayNames is not of
            // that type. CODE comes from SYLELIA.NW, and the later enums come from SYLELIA.BASIS.
            enumDisplayer_CODE = new SYLELIA.NW.EnumDisplayer(typeof(SYLELIA.NW.CODE));
            var list_enumDisplayer_CODE = new System.Collections.ObjectModel.ReadOnlyCollection<string>((IList<string>)enumDisplayer_CODE.DisplayNames);

            enumDisplayer_EREIGNIS_STATUS = new SYLELIA.NW.EnumDisplayer(typeof(EREIGNIS_STATUS));
            var list_enumDisplayer_EREIGNIS_STATUS = new System.Collections.ObjectModel.ReadOnlyCollection<string>((IList<string>)enumDisplayer_EREIGNIS_STATUS.DisplayNames);

            enumDisplayer_CONTROL_UNIT = new SYLELIA.BASIS.EnumDisplayer(typeof(SYLELIA.BASIS.CONTROL_UNIT));
            var list_enumDisplayer_CONTROL_UNIT = new System.Collections.ObjectModel.ReadOnlyCollection<string>((IList<string>)enumDisplayer_CONTROL_UNIT.DisplayNames);

            enumDisplayer_DETEKTOR = new SYLELIA.BASIS.EnumDisplayer(typeof(SYLELIA.BASIS.DETEKTOR));
            var list_enumDisplayer_DETEKTOR = new System.Collections.ObjectModel.ReadOnlyCollection<string>((IList<string>)enumDisplayer_DETEKTOR.DisplayNames);

            enumDisplayer_POWER_SUPPLY = new SYLELIA.BASIS.EnumDisplayer(typeof(SYLELIA.BASIS.POWER_SUPPLY));
            var list_enumDisplayer_POWER_SUPPLY = new System.Collections.ObjectModel.ReadOnlyCollection<string>((IList<string>)enumDisplayer_POWER_SUPPLY.DisplayNames);

            enumDisplayer_TANK = new SYLELIA.BASIS.EnumDisplayer(typeof(SYLELIA.BASIS.TANK));
            var list_enumDisplayer_TANK = new System.Collections.ObjectModel.ReadOnlyCollection<string>((IList<string>)enumDisplayer_TANK.DisplayNames);

            enumDisplayer_AE = new SYLELIA.BASIS.EnumDisplayer(typeof(SYLELIA.BASIS.AE));
            var list_enumDisplayer_AE = new System.Collections.ObjectModel.ReadOnlyCollection<string>((IList<string>)enumDisplayer_AE.DisplayNames);

            enumDisplayer_NW = new SYLELIA.BASIS.EnumDisplayer(typeof(SYLELIA.BASIS.NW));
            var list_enumDisplayer_NW = new System.Collections.ObjectModel.ReadOnlyCollection<string>((IList<string>)enumDisplayer_NW.DisplayNames);

            // DateTime.Today has a time of 00:00, so the picker starts at midnight of the current
            // day.
            ClockTimePicker.StandardDate = DateTime.Today;

            // These collections must exist before comboBoxG binds to LuftSensorList.
            ZusatzDatListAct = new ObservableCollection<ZusatzDat>();
            LuftSensorList = new ObservableCollection<Sensor>();

            // Bindings -----------------------------------------
            comboBoxG.ItemsSource = LuftSensorList;
            // These controls get the window as DataContext explicitly, matching the window-wide
            // one set above.
            comboBoxG.DataContext = this;
            zusatzLabelD.DataContext = this;
            groupBoxB.DataContext = this;
            numericA.DataContext = this;
            zusatzLabelE.DataContext = this;

            // Cleared as the last step, so the window starts with no check marked as running.
            isCheckRunning = false;
        }
        #endregion Constructor

        #region Static Constructor

        static MainWindow()
        {
            // A static constructor runs once per process before the first MainWindow exists, so
            // every window shares these command objects.
            ReadOneU3All_Command = new RoutedCommand();
            WriteOneU3All_Command = new RoutedCommand();
            NewOneU3Project_Command = new RoutedCommand();
            LoadOneU3Project_Command = new RoutedCommand();
            SaveOneU3Project_Command = new RoutedCommand();
            SaveAsOneU3Project_Command = new RoutedCommand();
            CloseProgramm_Command = new RoutedCommand();
            ChancelReadOneU3All_Command = new RoutedCommand();
            ReadAMEM_Command = new RoutedCommand();
            SaveAMEM_Command = new RoutedCommand();
            ReadEMEM_Command = new RoutedCommand();
            SaveEMEM_Command = new RoutedCommand();
            LoadEMEM_Command = new RoutedCommand();
            DeleteEMEM_Command = new RoutedCommand();
            ReadDMEM_Command = new RoutedCommand();
            SaveDMEM_Command = new RoutedCommand();
            LoadDMEM_Command = new RoutedCommand();
            DeleteDMEM_Command = new RoutedCommand();
            WriteFirmware_Command = new RoutedCommand();
            ReadKDF_Command = new RoutedCommand();
            LoadKDF_Command = new RoutedCommand();
            WriteKDF_Command = new RoutedCommand();
            SaveKDF_Command = new RoutedCommand();
            ShowDevState_Command = new RoutedCommand();
            ShowBMZState_Command = new RoutedCommand();
            ShowState_Command = new RoutedCommand();
            ReadAllStats_Command = new RoutedCommand();
            ShowZusatzDat_Command = new RoutedCommand();
            WriteZusatzDat_Command = new RoutedCommand();
            ShowProgInfo_Command = new RoutedCommand();
            Lampentest_Command = new RoutedCommand();
            Revision_Command = new RoutedCommand();
            Akkutausch_Command = new RoutedCommand();
            Wartung_Command = new RoutedCommand();
            Rücksetzen_Command = new RoutedCommand();
            RücksetzenEV_Command = new RoutedCommand();
            SetTimeAndDate_Command = new RoutedCommand();
            SetActSystemTime_Command = new RoutedCommand();
            ConfigFTDI_Command = new RoutedCommand();
            GetTime_Command = new RoutedCommand();

            // Static, so one lock object is shared by all instances.
            readLuftSenseFileSync = new object();

            WRITE_TEST_AND_LOG_FILES = false;

            WRITE_LOG_FILES = false;
            // Gives the FTDI serial client the same log setting, assigned once here.
            USBCS.FtdiUsbSerialClient.WRITE_LOG_FILES = WRITE_LOG_FILES;
        }

        #endregion Static Constructor

        /// <summary>
        /// This does nothing when KDFContent_BASIS is null. Any empty entry list is first filled with
        /// defaults, so the grids never bind to an empty list.
        /// </summary>
        private void SaveSettings()
        {
            // Each of the four channel lists must itself be non-null, or reading Count throws
            // NullReferenceException.
            if (KDFContent_BASIS != null)
            {
                // Each list is checked on its own. For example, if only channel 2 is empty, only
                // AddDefaultEntriesB runs and the other lists stay as they are.
                if (KDFContent_BASIS.TKDADChannel1List.Count == 0)
                {
                    AddDefaultEntriesA();
                }
                if (KDFContent_BASIS.TKDADChannel2List.Count == 0)
                {
                    AddDefaultEntriesB();
                }
                if (KDFContent_BASIS.TKDADChannel3List.Count == 0)
                {
                    AddDefaultEntriesC();
                }
                if (KDFContent_BASIS.TKDADChannel4List.Count == 0)
                {
                    AddDefaultEntriesD();
                }
                // Each channel list feeds two grids (A/B, C/D, E/F, G/H). Both grids of a pair
                // share one list object, so an edit made through one grid shows in the other.
                dataGridA.ItemsSource = KDFContent_BASIS.TKDADChannel1List;
                dataGridB.ItemsSource = KDFContent_BASIS.TKDADChannel1List;
                dataGridC.ItemsSource = KDFContent_BASIS.TKDADChannel2List;
                dataGridD.ItemsSource = KDFContent_BASIS.TKDADChannel2List;
                dataGridE.ItemsSource = KDFContent_BASIS.TKDADChannel3List;
                dataGridF.ItemsSource = KDFContent_BASIS.TKDADChannel3List;
                dataGridG.ItemsSource = KDFContent_BASIS.TKDADChannel4List;
                dataGridH.ItemsSource = KDFContent_BASIS.TKDADChannel4List;
            }
        }
    }
}
