/*
 * Holds the constants, routed commands and shared state of the main window, a MahApps Metro window
 * that also raises property-change notifications for data binding. The string constants name the
 * files a project is stored as, the prefixes for project descriptions and log checksums, and the
 * strings for the two device kinds and the NW software variants. The static RoutedCommand fields
 * give each menu or button action one command object, so XAML bindings and handlers use the same
 * instance. Instance fields track the current transfers and background workers, the loaded KDF
 * content, file paths, and the flags the window checks between actions.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using System.Collections.ObjectModel;
using SYLELIA.BASIS;
using SYLELIA.NW;
using IntelHexComm;
using MahApps.Metro.Controls;
using OneU3Prog.Transfer;
using System.IO.Ports;
using Microsoft.Win32;
using SYLELIA;
using OneU3Prog;
using System.Windows.Media.Effects;


namespace OneU3Prog
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        #region Files
        /// <summary>
        /// Fixed file names for the pieces of a project: the main project file, binary images named
        /// after the memory areas, the NW and BASIS KDF images, device and BMZ state, and the state
        /// organisation data with its CSV extra data.
        /// </summary>
        public const string FileName_MAINPROJEKT = "MAIN_PROJEKT.oneu3";
        public const string FileName_AMEM = "AMEM.bin";
        public const string FileName_EMEM = "EMEM.bin";
        public const string FileName_DMEM = "DMEM.bin";
        public const string FileName_KDF_NW = "KDF_NW.bin";
        public const string FileName_KDF_BASIS = "KDF_BASIS.bin";
        public const string FileName_DEVSTATE = "DEVSTATE.bin";
        public const string FileName_BMZSTATE = "BMZSTATE.bin";
        public const string FileName_STATEORG = "STATEORG.bin";
        public const string FileName_STATEORG_ZUSDATA = "STATEORG_ZUSDATA.csv";
        public const string FileName_ZUSDAT = "ZusDat.bin";

        /// <summary>
        /// CSV form of the KDF, kept apart from the two binary KDF files above.
        /// </summary>
        public const string FileName_KDF_CSV = "KDF.csv";
        #endregion

        /// <summary>
        /// Marker prefixes, each ending in a colon, for a project description and for a log
        /// checksum entry.
        /// </summary>
        public const string ProjektDescriptionIdent = "DES:";
        public const string LogCheckSumIdent = "SYLELIA:";

        /// <summary>
        /// Short identifiers for the BASIS and NW device kinds, matching the BASIS and NW
        /// namespaces and FixHeaderClass types used below.
        /// </summary>
        public const string PTRL_DEVICE_BASIS = "On3";
        public const string PTRL_DEVICE_NW = "OnW";
        /// <summary>
        /// Strings that tell the NW bootloader apart from the NW application; keep them exactly as
        /// declared, spelling included.
        /// </summary>
        public const string NW_SOFTWARE_STRING_BOOTLOADER = "OneU-NW Bootloader";
        public const string NW_SOFTWARE_STRING_APLICATION = "OneU-NW Applikation";

        #region Commands
        /// <summary>
        /// Static, so every MainWindow instance and any XAML that names MainWindow.X share one
        /// RoutedCommand per action. A RoutedCommand holds no logic itself; it only routes to
        /// whichever CommandBinding handles it.
        /// </summary>
        public static RoutedCommand ReadOneU3All_Command = new RoutedCommand();
        public static RoutedCommand WriteOneU3All_Command = new RoutedCommand();
        public static RoutedCommand NewOneU3Project_Command = new RoutedCommand();
        public static RoutedCommand LoadOneU3Project_Command = new RoutedCommand();
        public static RoutedCommand SaveOneU3Project_Command = new RoutedCommand();
        public static RoutedCommand SaveAsOneU3Project_Command = new RoutedCommand();

        public static RoutedCommand CloseProgramm_Command = new RoutedCommand();

        /// <summary>
        /// Cancel command for the read-all operation, followed by read, save, load and delete
        /// commands for the AMEM, EMEM and DMEM areas.
        /// </summary>
        public static RoutedCommand ChancelReadOneU3All_Command = new RoutedCommand();
        public static RoutedCommand ReadAMEM_Command = new RoutedCommand();
        public static RoutedCommand SaveAMEM_Command = new RoutedCommand();

        public static RoutedCommand ReadEMEM_Command = new RoutedCommand();
        public static RoutedCommand SaveEMEM_Command = new RoutedCommand();
        public static RoutedCommand LoadEMEM_Command = new RoutedCommand();
        public static RoutedCommand DeleteEMEM_Command = new RoutedCommand();

        public static RoutedCommand ReadDMEM_Command = new RoutedCommand();
        public static RoutedCommand SaveDMEM_Command = new RoutedCommand();
        public static RoutedCommand LoadDMEM_Command = new RoutedCommand();
        public static RoutedCommand DeleteDMEM_Command = new RoutedCommand();

        public static RoutedCommand WriteFirmware_Command = new RoutedCommand();

        public static RoutedCommand ReadKDF_Command = new RoutedCommand();
        public static RoutedCommand LoadKDF_Command = new RoutedCommand();
        public static RoutedCommand WriteKDF_Command = new RoutedCommand();
        public static RoutedCommand SaveKDF_Command = new RoutedCommand();

        public static RoutedCommand ShowDevState_Command = new RoutedCommand();
        public static RoutedCommand ShowBMZState_Command = new RoutedCommand();
        public static RoutedCommand ShowState_Command = new RoutedCommand();
        public static RoutedCommand ReadAllStats_Command = new RoutedCommand();

        public static RoutedCommand ShowZusatzDat_Command = new RoutedCommand();
        public static RoutedCommand WriteZusatzDat_Command = new RoutedCommand();

        public static RoutedCommand ShowProgInfo_Command = new RoutedCommand();

        public static RoutedCommand Lampentest_Command = new RoutedCommand();
        public static RoutedCommand Revision_Command = new RoutedCommand();
        public static RoutedCommand Akkutausch_Command = new RoutedCommand();
        public static RoutedCommand Wartung_Command = new RoutedCommand();
        public static RoutedCommand Rücksetzen_Command = new RoutedCommand();
        public static RoutedCommand RücksetzenEV_Command = new RoutedCommand();
        public static RoutedCommand SetTimeAndDate_Command = new RoutedCommand();
        public static RoutedCommand SetActSystemTime_Command = new RoutedCommand();
        public static RoutedCommand ConfigFTDI_Command = new RoutedCommand();

        public static RoutedCommand GetTime_Command = new RoutedCommand();
        #endregion


        /// <summary>
        /// Each field holds the transfer object of its kind last made; each command handler creates a
        /// new one for every read or write.
        /// </summary>
        WriteKDF writeKdf;
        ReadKDF readKdf;
        /// <summary>
        /// Public, so code outside the window can reach the transfer in use; it is typed only by
        /// the ITransfer interface.
        /// </summary>
        public IntelHexComm.ITransfer m_currentTransfer;


        /// <summary>
        /// Last transfer result or worker for each memory area and state kind; each stays null
        /// until it is first assigned.
        /// </summary>
        ReadAMEM amemReadResult;
        ReadEMEM ememReadResult;
        App2.DmemReadWorker amemStore;
        App2.DeviceStateTransfer devStateReader;
        ReadBMZState bmzStateTransfer;
        App2.DeviceTransfer currentData;
        public ReadZusatzDat m_ReadZusatzDat;
        App2.HexTransferWorker kdfStore;

        /// <summary>
        /// Created with the window and never replaced, since the field is readonly.
        /// </summary>
        readonly DeviceVersionHelper deviceVersionHelper = new DeviceVersionHelper();

        USBCS.USBConnectionManagement usbConnection;
        /// <summary>
        /// Null until a device is assigned.
        /// </summary>
        Device? device = null;

        /// <summary>
        /// Static buffer of 100 config lines shared by all windows; its length is fixed, so more
        /// than 100 lines do not fit.
        /// </summary>
        static readonly string[] m_configLines = new string[100];
        public static string configFilePath;
        /// <summary>
        /// Created signalled, so a wait on it passes at once until something resets it; being
        /// static, all windows share this one gate.
        /// </summary>
        static ManualResetEvent m_ReadOneU3All_ARE = new ManualResetEvent(true);
        /// <summary>
        /// Lock object for this window only, while the static object below is one lock shared by
        /// all instances.
        /// </summary>
        readonly object syncRoot = new object();
        static readonly object readLuftSenseFileSync = new object();

        BackgroundWorker memoryWorker;
        BackgroundWorker readOneU3AllWorker;
        BackgroundWorker readKdfAndZusDatWorker;
        BackgroundWorker kdfWorker;

        /// <summary>
        /// Readonly, so the array can only be assigned in a constructor; its elements can still be
        /// changed.
        /// </summary>
        readonly GridLength[] gridLengths;

        bool importPending = false;
        bool isCheckRunning = false;
        public bool m_RedZusDataNoImport = false;

        /// <summary>
        /// Static and public, so these two switches apply to every window and can be set from
        /// outside the class.
        /// </summary>
        public static bool WRITE_TEST_AND_LOG_FILES = false;
        public static bool WRITE_LOG_FILES = false;
        bool isDeviceCheckPending = false;

        /// <summary>
        /// Readonly, so both timers can only be set in a constructor; DispatcherTimer ticks run on
        /// the UI thread, so their handlers can touch controls directly.
        /// </summary>
        readonly DispatcherTimer statusTimer;
        readonly System.Windows.Threading.DispatcherTimer refreshTimer;

        #region Merge
        /// <summary>
        /// Merge mode starts as NONE, the editor's own state before any merge question.
        /// </summary>
        public EDITOR_MERGE_STATE m_EditorMergeState = EDITOR_MERGE_STATE.NONE;
        /// <summary>
        /// NONE means no KDF check is under way; the other values record which action the check
        /// belongs to.
        /// </summary>
        public CHECK_KDF_STATE m_CheckKdfState = CHECK_KDF_STATE.NONE;

        Sensor luftSensor = null;
        string projectPath = "";
        string amemPath = "";
        string ememPath = "";

        string dmemPath = "";
        bool isDirty = false;
        string kdfPath = "";
        int progressValue = -1;

        string configOutputPath = "";

        /// <summary>
        /// The NW KDF is held as a header object plus one byte array, and the BASIS KDF as a header
        /// plus two data byte arrays, A and B.
        /// </summary>
        SYLELIA.NW.FixHeaderClass kdfContentNw;
        byte[] kdfContentNwShadow;

        SYLELIA.BASIS.FixHeaderClass basisFixHeader;
        byte[] basisDataA;
        byte[] basisDataB;

        /// <summary>
        /// Record which KDF variant, NW or BASIS, is loaded; both start false.
        /// </summary>
        bool isNwLoaded = false;
        bool isBasisLoaded = false;
        bool isSaving = false;
        /// <summary>
        /// Unsigned 32-bit, so a CRC value here runs from 0 to 4294967295 and is never negative.
        /// </summary>
        UInt32 crcValue = 0;
        bool isKdfWriteToDeviceBasis = false;
        public OneU3Prog.NW.HelpClass_NW globalViewHelpClass_NW;
        public OneU3Prog.BASIS.HelpClass_BASIS globalViewHelpClass_BASIS;
        bool isKdfLoad = false;
        #endregion
        uint checksumValue = 0;

        #region EnumDisplayer
        /// <summary>
        /// Static displayers shared by all windows: two from the NW namespace and seven from the
        /// BASIS namespace.
        /// </summary>
        public static SYLELIA.NW.EnumDisplayer enumDisplayer_CODE = new SYLELIA.NW.EnumDisplayer();
        public static SYLELIA.NW.EnumDisplayer enumDisplayer_EREIGNIS_STATUS = new SYLELIA.NW.EnumDisplayer();

        public static SYLELIA.BASIS.EnumDisplayer enumDisplayer_CONTROL_UNIT = new SYLELIA.BASIS.EnumDisplayer();
        public static SYLELIA.BASIS.EnumDisplayer enumDisplayer_DETEKTOR = new SYLELIA.BASIS.EnumDisplayer();
        public static SYLELIA.BASIS.EnumDisplayer enumDisplayer_POWER_SUPPLY = new SYLELIA.BASIS.EnumDisplayer();
        public static SYLELIA.BASIS.EnumDisplayer enumDisplayer_TANK = new SYLELIA.BASIS.EnumDisplayer();
        public static SYLELIA.BASIS.EnumDisplayer enumDisplayer_AE = new SYLELIA.BASIS.EnumDisplayer();
        public static SYLELIA.BASIS.EnumDisplayer enumDisplayer_NW = new SYLELIA.BASIS.EnumDisplayer();
        public static SYLELIA.BASIS.EnumDisplayer enumDisplayer_LUFTSENS = new SYLELIA.BASIS.EnumDisplayer();
        #endregion

        #region LuftSensTableObjekt
        LuftSensTableObjekt luftSensTable = null;
        #endregion
        /// <summary>
        /// An ObservableCollection raises change events on add and remove, so a bound list updates
        /// without a manual refresh. It is created empty, unlike zusatzDatItems, which starts null.
        /// </summary>
        ObservableCollection<Sensor> luftSensorList = new ObservableCollection<Sensor>();

        bool isClosing = false;


        #region ZusatzDat
        bool isComponentLoaded = false;
        /// <summary>
        /// Null until first assigned, so a binding to it shows no items before then.
        /// </summary>
        ObservableCollection<IntelHexComm.Structures.ZusatzDat> zusatzDatItems = null;

        string projektName = null;

        bool canUserSelectRevision = false;
        bool canUserSelectAkkutausch = false;

        bool isDeviceConnected = false;
        #endregion

        bool isCheckingKdf = false;

        #region INotifyPropertyChanged - OnPropertyChanged
        /// <summary>
        /// The new keyword hides any inherited member with this name. Subscribers that hold a
        /// base-type reference attach to that inherited member and are not raised by
        /// OnPropertyChanged.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name, which must match the bound property's name
        /// for WPF to refresh it; when nothing is subscribed the event is null and the call does
        /// nothing.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));

        } 
        #endregion
    }
}
