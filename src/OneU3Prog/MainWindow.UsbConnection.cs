/*
 * Keeps the main window's bindable state and reacts to the USB connection manager's events. Most
 * properties store a value and raise PropertyChanged only when it changes. Two setters do more:
 * choosing a sensor loads its table into the BASIS header, and switching the BASIS write flag also
 * sets the NW and ZUSDATA write flags. Every USB event leads to UpdateConnectionState, which sets
 * the editor merge state from the worker state and can connect a device by itself when the device
 * list has the configured size. A connection change can also start reading the KDF on the window's
 * dispatcher thread.
 */
namespace OneU3Prog
{
    using App2;
    using AlneZo;
    using AlneZo.Transfer;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public partial class MainWindow : MahApps.Metro.Controls.MetroWindow, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector
    {
        public Sensor LuftSensor
        {
            get
            {
                return this.luftSensor;
            }
            set
            {
                // Assigning the current sensor again does nothing, so the table is not reloaded
                // and no notification is raised.
                if (value == this.luftSensor) return;
                luftSensor = value;
                // A null sensor skips table loading, but PropertyChanged is still raised below.
                if (this.luftSensor != null)
                {
                    List<LuftSensTableObjekt> tableSensorObjectfuerSensor;
                    // Only a successful lookup fills the candidate list; the boolean passed in
                    // comes from the value BinaryResources.ReadInt32 returns for 4076.
                    if (this.GetLuftSensTable(this.luftSensor, out tableSensorObjectfuerSensor, BinaryResources.ReadInt32(4076) != 0))
                    {
                        foreach (LuftSensTableObjekt luftSensTableObjekt in tableSensorObjectfuerSensor)
                        {
                            // An entry matches only if both its Key and its ToString text equal
                            // the selected sensor's. Entries that share a Key but differ in text
                            // are passed over.
                            if (luftSensTableObjekt.SensorObject.Key == this.luftSensor.Key)
                            {
                                if (luftSensTableObjekt.SensorObject.ToString() == this.luftSensor.ToString())
                                {
                                    // Clearing before adding leaves exactly one table in
                                    // TKDLuftSensTableList. The break keeps later matches from
                                    // replacing it. If nothing matches, the list stays as it was
                                    // and no message is posted.
                                    this.KDFContent_BASIS.TKDLuftSensTableList.Clear();
                                    this.KDFContent_BASIS.TKDLuftSensTableList.Add(luftSensTableObjekt.Table);
                                    PostToDispatcher(String.Format(Properties.Resources.MainWindowUpdateLuftSensTable, luftSensTableObjekt.SensorObject.ToString(), luftSensTableObjekt.FilePath));
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The same text is shown in a message box and posted to the dispatcher.
                        // The four message box flags come from stored integers, where nonzero
                        // means true.
                        string _param = String.Format(Properties.Resources.LuftSensTableLoad_Error, this.luftSensor.ToString());
                        ShowMessageBox(BinaryResources.ReadInt32(4080) != 0, BinaryResources.ReadInt32(4084) != 0, BinaryResources.ReadInt32(4088) != 0, BinaryResources.ReadInt32(4092) != 0, _param, Properties.Resources.SensorTable_Title);
                        PostToDispatcher(_param);
                    }
                }
                // Raised after any table update, so bound views see the new sensor and its table
                // together.
                this.OnPropertyChanged("LuftSensor");
            }
        }

        public string USBInfoText_Line1
        {
            get
            {
                return this.projectPath;
            }
            set
            {
                // String comparison is by content, so setting an equal string raises no
                // PropertyChanged. The other string properties below work the same way.
                if (value == this.projectPath) return;
                this.projectPath = value;
                this.OnPropertyChanged("USBInfoText_Line1");
            }
        }

        public string USBInfoText_Line2
        {
            get
            {
                return this.amemPath;
            }
            set
            {
                if (value == this.amemPath) return;
                this.amemPath = value;
                this.OnPropertyChanged("USBInfoText_Line2");
            }
        }

        public string StageText1
        {
            get
            {
                return this.ememPath;
            }
            set
            {
                if (value == this.ememPath) return;
                this.ememPath = value;
                this.OnPropertyChanged("StageText1");
            }
        }

        public string StageText2
        {
            get
            {
                return this.dmemPath;
            }
            set
            {
                if (value == this.dmemPath) return;
                this.dmemPath = value;
                this.OnPropertyChanged("StageText2");
            }
        }

        /// <summary>
        /// Its value is held in the isDirty field, not in a field of its own name.
        /// </summary>
        public bool IsRunUpdateUsbChip
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                if (value == this.isDirty) return;
                this.isDirty = value;
                this.OnPropertyChanged("IsRunUpdateUsbChip");
            }
        }

        public string MainWindowTitle
        {
            get
            {
                return this.kdfPath;
            }
            set
            {
                if (value == this.kdfPath) return;
                this.kdfPath = value;
                this.OnPropertyChanged("MainWindowTitle");
            }
        }

        public string ProjektDescription
        {
            get
            {
                return this.configOutputPath;
            }
            set
            {
                if (value == this.configOutputPath) return;
                this.configOutputPath = value;
                this.OnPropertyChanged("ProjektDescription");
            }
        }

        public int ProgressValue
        {
            get
            {
                return this.progressValue;
            }
            set
            {
                if (value == this.progressValue) return;
                this.progressValue = value;
                this.OnPropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// Reads and writes go to kdfContentNw.
        /// </summary>
        public SYLELIA.NW.FixHeaderClass KDFContent_NW
        {
            get
            {
                return this.kdfContentNw;
            }
            set
            {
                // The casts to object force a reference comparison, so an equal but different
                // header instance still counts as a change and raises PropertyChanged.
                if ((object)this.kdfContentNw == (object)value) return;
                this.kdfContentNw = value;
                this.OnPropertyChanged("KDFContent_NW");
            }
        }

        public byte[] KDFContent_NW_Shadow
        {
            get
            {
                return this.kdfContentNwShadow;
            }
            set
            {
                // Arrays compare by reference. A new array with the same bytes raises
                // PropertyChanged, while changing bytes inside the current array raises nothing.
                if (value == this.kdfContentNwShadow) return;
                this.kdfContentNwShadow = value;
                this.OnPropertyChanged("KDFContent_NW_Shadow");
            }
        }

        public SYLELIA.BASIS.FixHeaderClass KDFContent_BASIS
        {
            get
            {
                return this.basisFixHeader;
            }
            set
            {
                // This uses a reference comparison like KDFContent_NW. Replacing the header does
                // not by itself update the write flags below.
                if ((object)this.basisFixHeader == (object)value) return;
                this.basisFixHeader = value;
                this.OnPropertyChanged("KDFContent_BASIS");
            }
        }

        public byte[] ZusatzDatListAct_Shadow
        {
            get
            {
                return this.basisDataA;
            }
            set
            {
                if (value == this.basisDataA) return;
                this.basisDataA = value;
                this.OnPropertyChanged("ZusatzDatListAct_Shadow");
            }
        }

        public byte[] KDFContent_BASIS_Shadow
        {
            get
            {
                return this.basisDataB;
            }
            set
            {
                if (value == this.basisDataB) return;
                this.basisDataB = value;
                this.OnPropertyChanged("KDFContent_BASIS_Shadow");
            }
        }

        /// <summary>
        /// Both professional mode flags are static, so all windows share them, and only this class
        /// can set them.
        /// </summary>
        public static bool ProfessionalModeFirst
        {
            get;
            private set;
        }

        public static bool ProfessionalModeSecond
        {
            get;
            private set;
        }

        public bool LampeOn
        {
            get
            {
                return this.isNwLoaded;
            }
            set
            {
                if (value == this.isNwLoaded) return;
                this.isNwLoaded = value;
                this.OnPropertyChanged("LampeOn");
            }
        }

        /// <summary>
        /// Its value is held in isBasisLoaded.
        /// </summary>
        public bool RevisionOn
        {
            get
            {
                return this.isBasisLoaded;
            }
            set
            {
                if (value == this.isBasisLoaded) return;
                this.isBasisLoaded = value;
                this.OnPropertyChanged("RevisionOn");
            }
        }

        public bool IsSensorTableSelected
        {
            get
            {
                return this.isSaving;
            }
            set
            {
                if (value == this.isSaving) return;
                this.isSaving = value;
                this.OnPropertyChanged("IsSensorTableSelected");
            }
        }

        /// <summary>
        /// A uint stored in crcValue, with notification only on change.
        /// </summary>
        public uint DeviceTime
        {
            get
            {
                return this.crcValue;
            }
            set
            {
                if (value == this.crcValue) return;
                this.crcValue = value;
                this.OnPropertyChanged("DeviceTime");
            }
        }

        /// <summary>
        /// Unlike the notifying properties, this setter and the next always store the value and
        /// raise no PropertyChanged.
        /// </summary>
        private bool CanUserSelectRevision
        {
            get
            {
                return this.canUserSelectRevision;
            }
            set
            {
                this.canUserSelectRevision = value;
            }
        }

        private bool CanUserSelectAkkutausch
        {
            get
            {
                return this.canUserSelectAkkutausch;
            }
            set
            {
                this.canUserSelectAkkutausch = value;
            }
        }

        /// <summary>
        /// It raises no PropertyChanged. The BASIS setter writes it directly, so bound controls
        /// learn of the change only from another notification.
        /// </summary>
        public bool IsKDFWriteToDevice_NW
        {
            get
            {
                return this.isDeviceConnected;
            }
            set
            {
                this.isDeviceConnected = value;
            }
        }

        public bool IsKDFWriteToDevice_BASIS
        {
            get
            {
                return this.isKdfWriteToDeviceBasis;
            }
            set
            {
                this.isKdfWriteToDeviceBasis = value;
                // Switching on reads KDFContent_BASIS.TKDAllgemeinList, so KDFContent_BASIS must
                // not be null at that point or a NullReferenceException follows.
                if (value)
                {
                    // With an empty TKDAllgemeinList the NW and ZUSDATA flags keep their previous
                    // values when this is switched on.
                    if (this.KDFContent_BASIS.TKDAllgemeinList.Any())
                    {
                        // wenn diffe vorhanden die diffe tabelle ansonsten die Standardtabelle
                        if ((ushort)this.KDFContent_BASIS.TKDAllgemeinList.First().NW != 0)
                        {
                            // The first general entry's NW setting decides which stored setting
                            // the NW flag takes.
                            IsKDFWriteToDevice_NW = BinaryResources.ReadInt32(4096) != 0;
                        }
                        else
                        {
                            // Used when the first entry's NW setting casts to zero; the flag is
                            // nonzero in the stored value for 4100.
                            IsKDFWriteToDevice_NW = BinaryResources.ReadInt32(4100) != 0;
                        }
                        // The ZUSDATA flag follows the AE setting of the first general entry only.
                        IsKDFWriteToDevice_ZUSDATA = KDFContent_BASIS.TKDAllgemeinList.First().AE == SYLELIA.BASIS.AE.EXISTET;
                    }
                }
                else
                {
                    // Switching BASIS off always clears both dependent flags, whatever the header
                    // holds.
                    IsKDFWriteToDevice_NW = false;
                    IsKDFWriteToDevice_ZUSDATA = false;
                }

                // Only the BASIS flag raises a notification. The NW and ZUSDATA flags are changed
                // without one.
                this.OnPropertyChanged("IsKDFWriteToDevice_BASIS");
            }
        }

        /// <summary>
        /// Backed by isCheckingKdf. It is written by the BASIS setter and raises no
        /// PropertyChanged.
        /// </summary>
        public bool IsKDFWriteToDevice_ZUSDATA
        {
            get
            {
                return this.isCheckingKdf;
            }
            set
            {
                this.isCheckingKdf = value;
            }
        }


        internal NW.HelpClass_NW GlobalViewHelpClass_NW
        {
            get
            {
                // The helper is created on the first read and kept in the field, so every later
                // read returns the same instance.
                NW.HelpClass_NW helpClass = this.globalViewHelpClass_NW;
                if (helpClass == null)
                {
                    helpClass = (this.globalViewHelpClass_NW = new NW.HelpClass_NW());
                }
                return helpClass;
            }
        }

        internal BASIS.HelpClass_BASIS GlobalViewHelpClass_BASIS
        {
            get
            {
                // This uses the same lazy creation as the NW helper.
                BASIS.HelpClass_BASIS helpClass = this.globalViewHelpClass_BASIS;
                if (helpClass == null)
                {
                    helpClass = (this.globalViewHelpClass_BASIS = new BASIS.HelpClass_BASIS());
                }
                return helpClass;
            }


        }

        public bool IsKDFLoad
        {
            get
            {
                return this.isKdfLoad;
            }
            set
            {
                if (value == this.isKdfLoad) return;
                this.isKdfLoad = value;
                this.OnPropertyChanged("IsKDFLoad");
            }
        }

        /// <summary>
        /// A uint held in checksumValue. It notifies only when the value changes.
        /// </summary>
        public uint UpdatedFtdiIndex
        {
            get
            {
                return this.checksumValue;
            }
            set
            {
                if (value == this.checksumValue) return;
                this.checksumValue = value;
                this.OnPropertyChanged("UpdatedFtdiIndex");
            }
        }



        private void m_usbConnection_ReadDeviceInfo(object sender, EventArgs e)
        {
            // Event arguments of any other type are ignored, which leaves the request unanswered.
            USBCS.ReadDeviceInfoEventArgs _di = e as USBCS.ReadDeviceInfoEventArgs;
            if (_di != null)
            {
                TransferHelper _transferHelper;
                // On success the version helper is handed back through the event arguments, where
                // the connection manager reads it. On failure VersionInfo stays unset.
                if (deviceVersionHelper.ReadDeviceVersion(_di.UsbStream, this, out _transferHelper))
                {
                    _di.VersionInfo = _transferHelper;
                    return;
                }
                // The unsupported device is reported before the error message is shown.
                this.PostToDispatcher(Properties.Resources.ConnectWithUnknownFTDIDevice);
                this.PostToDispatcher(this.deviceVersionHelper.ErrorString);
            }
        }
        /// <summary>
        /// Adding or removing a device only refreshes the state. Any automatic connect happens in
        /// UpdateConnectionState.
        /// </summary>
        private void m_usbConnection_DeviceListChanged(object sender, System.EventArgs e)
        {
            this.UpdateConnectionState();
        }
        private void m_usbConnection_ConnectionChanged(object sender, EventArgs e)
        {
            // The state is refreshed before the read check, so the merge state and device info are
            // current when the read starts.
            UpdateConnectionState();
            // The KDF is read automatically only when the worker state equals the configured value
            // and no transfer is busy (the rule of the read command's CanExecute).
            if ((int)this.usbConnection.WorkingState == BinaryResources.ReadInt32(4124))
            {
                // The event comes from the USB worker; the command runs on the window's thread.
                this.Dispatcher.BeginInvoke(new Action(() => { if (this.CanCloseWindow()) this.ReadKDF_Command_Executed(null, null); }));
            }

        }
        /// <summary>
        /// Each worker state change goes through the same refresh, so the switch below sees every
        /// transition.
        /// </summary>
        private void m_usbConnection_WorkingStateChanged(object sender, System.EventArgs e)
        {
            UpdateConnectionState();
        }
        private void UpdateConnectionState()
        {
            // The device list is read once, so both the count checks and the ConnectDevice call
            // use the same list.
            List<USBCS.UsbDeviceInfo> _Connlist = this.usbConnection.DeviceList;
            switch (this.usbConnection.WorkingState)
            {
                case USBCS.USBConnectionManagement.WorkerState.Connect:
                case USBCS.USBConnectionManagement.WorkerState.ReadInfo:
                case USBCS.USBConnectionManagement.WorkerState.Close:
                // Transitional and failed states leave the editor and device info unchanged until
                // the next event.
                case USBCS.USBConnectionManagement.WorkerState.NotConnectable:
                    {
                        break;
                    }

                case USBCS.USBConnectionManagement.WorkerState.Connected:
                    {
                        // The merge state to use comes from the stored value for 4148, and device
                        // info is refreshed for the connected device.
                        SetEditorMergeState((EDITOR_MERGE_STATE)BinaryResources.ReadInt32(4148));
                        UpdateDeviceInfo();
                        break;
                    }

                case USBCS.USBConnectionManagement.WorkerState.Closed:
                default:
                    {
                        // Closed and any state not listed above share this branch and first set
                        // the merge state stored for 4128.
                        this.SetEditorMergeState((EDITOR_MERGE_STATE)BinaryResources.ReadInt32(4128));
                        // With no devices the info display is refreshed and the pending flag is
                        // set from the stored value for 4132. If the list is not empty, the
                        // pending flag is left untouched.
                        if (_Connlist.Count == 0)
                        {
                            UpdateDeviceInfo();
                            this.isDeviceCheckPending = BinaryResources.ReadInt32(4132) != 0;
                        }
                        else if (_Connlist.Count == BinaryResources.ReadInt32(4136))
                        {
                            // The Sleep blocks the calling thread for the stored number of
                            // milliseconds for 4140 before connecting, and only when
                            // IsSensorTableSelected is true.
                            if (this.IsSensorTableSelected)
                            {
                                System.Threading.Thread.Sleep(BinaryResources.ReadInt32(4140));
                            }

                            // A device is connected automatically only when the list count equals
                            // the stored value for 4136. The index stored for 4144 must be below
                            // that count, or the list access throws ArgumentOutOfRangeException.
                            // Any other count leaves the worker closed.
                            this.usbConnection.ConnectDevice(_Connlist[BinaryResources.ReadInt32(4144)]);
                        }
                        break;
                    }
            }
        }

        private void ExpandedOrCollapsed(object sender, RoutedEventArgs e)
        {
            // A sender that is not an Expander reaches UpdateExpanderRow as null.
            this.UpdateExpanderRow(sender as Expander);
        }

    }
}
