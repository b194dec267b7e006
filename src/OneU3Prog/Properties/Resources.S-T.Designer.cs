namespace OneU3Prog.Properties {
    using System;
    
    
    public partial class Resources {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateConnectFlagSio0TextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateConnectFlagSio0TextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateConnectFlagSio1TextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateConnectFlagSio1TextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateConnectFlagSio2TextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateConnectFlagSio2TextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateLedStatusTextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateLedStatusTextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateOutFeldTextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateOutFeldTextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateSoftErrorTextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateSoftErrorTextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateStoerSumStateTextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateStoerSumStateTextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateTmp1TextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateTmp1TextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateTmp2TextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateTmp2TextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string ShowStateZNummerTextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateZNummerTextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Speichern_einer_AMEM_Datei {
            get {
                return ResourceManager.GetString("Speichern_einer_AMEM_Datei", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Speichern_einer_DMEM_Datei {
            get {
                return ResourceManager.GetString("Speichern_einer_DMEM_Datei", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Speichern_einer_EMEM_Datei {
            get {
                return ResourceManager.GetString("Speichern_einer_EMEM_Datei", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationAkkutausch {
            get {
                return ResourceManager.GetString("StartCommunicationAkkutausch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationBMZState {
            get {
                return ResourceManager.GetString("StartCommunicationBMZState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationDeleteEMEM {
            get {
                return ResourceManager.GetString("StartCommunicationDeleteEMEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationDMEM {
            get {
                return ResourceManager.GetString("StartCommunicationDMEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationGetDateTime {
            get {
                return ResourceManager.GetString("StartCommunicationGetDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationLampentest {
            get {
                return ResourceManager.GetString("StartCommunicationLampentest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationReadAMEM {
            get {
                return ResourceManager.GetString("StartCommunicationReadAMEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationReadDevState {
            get {
                return ResourceManager.GetString("StartCommunicationReadDevState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationReadDMEM {
            get {
                return ResourceManager.GetString("StartCommunicationReadDMEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationReadEMEM {
            get {
                return ResourceManager.GetString("StartCommunicationReadEMEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationReadKdfBasis {
            get {
                return ResourceManager.GetString("StartCommunicationReadKdfBasis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationReadKdfNW {
            get {
                return ResourceManager.GetString("StartCommunicationReadKdfNW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationReadState {
            get {
                return ResourceManager.GetString("StartCommunicationReadState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationReadZusData {
            get {
                return ResourceManager.GetString("StartCommunicationReadZusData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationRevision {
            get {
                return ResourceManager.GetString("StartCommunicationRevision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationRücksetzen {
            get {
                return ResourceManager.GetString("StartCommunicationRücksetzen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationRücksetzenEV {
            get {
                return ResourceManager.GetString("StartCommunicationRücksetzenEV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationSetDateTime {
            get {
                return ResourceManager.GetString("StartCommunicationSetDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationWartung {
            get {
                return ResourceManager.GetString("StartCommunicationWartung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationWriteFirmware {
            get {
                return ResourceManager.GetString("StartCommunicationWriteFirmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationWriteKdfBasis {
            get {
                return ResourceManager.GetString("StartCommunicationWriteKdfBasis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationWriteKdfNW {
            get {
                return ResourceManager.GetString("StartCommunicationWriteKdfNW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartCommunicationWriteZusData {
            get {
                return ResourceManager.GetString("StartCommunicationWriteZusData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartNW_Error {
            get {
                return ResourceManager.GetString("StartNW_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StartNW_OK {
            get {
                return ResourceManager.GetString("StartNW_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string StatesTabItem_Header {
            get {
                return ResourceManager.GetString("StatesTabItem.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SUMMER_AN {
            get {
                return ResourceManager.GetString("SUMMER_AN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SUMMER_BLINK {
            get {
                return ResourceManager.GetString("SUMMER_BLINK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SwitchBasisTo {
            get {
                return ResourceManager.GetString("SwitchBasisTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SwitchDevice_OK {
            get {
                return ResourceManager.GetString("SwitchDevice_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SwitchNWTo {
            get {
                return ResourceManager.GetString("SwitchNWTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SwitchOneU3Connect2TextBlock_Text {
            get {
                return ResourceManager.GetString("SwitchOneU3Connect2TextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SwitchOneU3ConnectTextBlock_Text {
            get {
                return ResourceManager.GetString("SwitchOneU3ConnectTextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SwitchTo_Error {
            get {
                return ResourceManager.GetString("SwitchTo_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SwitchToDeviceItem_Error {
            get {
                return ResourceManager.GetString("SwitchToDeviceItem_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SwitchToHauptplatine_Error {
            get {
                return ResourceManager.GetString("SwitchToHauptplatine_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SwitchToNW_Error {
            get {
                return ResourceManager.GetString("SwitchToNW_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string SystemzeitTextBlock_Text {
            get {
                return ResourceManager.GetString("SystemzeitTextBlock.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Tankansteuerung {
            get {
                return ResourceManager.GetString("Tankansteuerung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Tankventil {
            get {
                return ResourceManager.GetString("Tankventil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Temperatur {
            get {
                return ResourceManager.GetString("Temperatur", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string TransmissionError {
            get {
                return ResourceManager.GetString("TransmissionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Tür {
            get {
                return ResourceManager.GetString("Tür", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Türkontakt {
            get {
                return ResourceManager.GetString("Türkontakt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string TWO {
            get {
                return ResourceManager.GetString("TWO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string UBext {
            get {
                return ResourceManager.GetString("UBext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Uhrzeit {
            get {
                return ResourceManager.GetString("Uhrzeit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string unbekannt {
            get {
                return ResourceManager.GetString("unbekannt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string UnbekannteGrp {
            get {
                return ResourceManager.GetString("UnbekannteGrp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string UneU3ProjektLoad {
            get {
                return ResourceManager.GetString("UneU3ProjektLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string USB_Chip_Update_Error {
            get {
                return ResourceManager.GetString("USB_Chip_Update_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string USB_Chip_Update_OK {
            get {
                return ResourceManager.GetString("USB_Chip_Update_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string USED {
            get {
                return ResourceManager.GetString("USED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string VersionsinformationImage_ToolTip {
            get {
                return ResourceManager.GetString("VersionsinformationImage.ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TextModulBasisKennung ähnelt.
        /// </summary>
        public static string TextModulBasisKennung {
            get {
                return ResourceManager.GetString("TextModulBasisKennung", resourceCulture);
            }
        }
    }
}
