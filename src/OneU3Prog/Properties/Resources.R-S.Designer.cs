namespace OneU3Prog.Properties {
    public partial class Resources {
        

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ReadZusData ähnelt.
        /// </summary>
        public static string ReadZusData {
            get {
                return ResourceManager.GetString("ReadZusData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ReadZusData Error ähnelt.
        /// </summary>
        public static string ReadZusData_Error {
            get {
                return ResourceManager.GetString("ReadZusData_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ReadZusData Error ähnelt.
        /// </summary>
        public static string ReadZusDataChecksum_Error {
            get {
                return ResourceManager.GetString("ReadZusDataChecksum_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ReadZusData Error ähnelt.
        /// </summary>
        public static string ReadZusDataLoeschmittelFilterChecksum_Error {
            get {
                return ResourceManager.GetString("ReadZusDataLoeschmittelFilterChecksum_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ReadZusData Error ähnelt.
        /// </summary>
        public static string ReadZusDataLoeschmittelFilterKennung_Error {
            get {
                return ResourceManager.GetString("ReadZusDataLoeschmittelFilterKennung_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relais Items ähnelt.
        /// </summary>
        public static string RelaisItem {
            get {
                return ResourceManager.GetString("RelaisItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read Revision Massiv Error ähnelt.
        /// </summary>
        public static string RevisionMassiv_Error {
            get {
                return ResourceManager.GetString("RevisionMassiv_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Revisionsnummer Informationen ähnelt.
        /// </summary>
        public static string RevisionNumberImage_ToolTip {
            get {
                return ResourceManager.GetString("RevisionNumberImage_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Revisionsnummer: ähnelt.
        /// </summary>
        public static string RevisionNumberTextBlock_Text {
            get {
                return ResourceManager.GetString("RevisionNumberTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Revision OFF ähnelt.
        /// </summary>
        public static string RevisionOff {
            get {
                return ResourceManager.GetString("RevisionOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die REVISION ON ähnelt.
        /// </summary>
        public static string RevisionOn {
            get {
                return ResourceManager.GetString("RevisionOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Revision: ähnelt.
        /// </summary>
        public static string RevisionTextBlock_Text {
            get {
                return ResourceManager.GetString("RevisionTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read RücksetzenEpromValue Massiv Error ähnelt.
        /// </summary>
        public static string RücksetzenEVMassiv_Error {
            get {
                return ResourceManager.GetString("RücksetzenEVMassiv_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EEPROM Lschen ON ähnelt.
        /// </summary>
        public static string RücksetzenEVOn {
            get {
                return ResourceManager.GetString("RücksetzenEVOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EEprom löschen: ähnelt.
        /// </summary>
        public static string RücksetzenEVTextBlock_Text {
            get {
                return ResourceManager.GetString("RücksetzenEVTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read Rücksetzen Massiv Error ähnelt.
        /// </summary>
        public static string RücksetzenMassiv_Error {
            get {
                return ResourceManager.GetString("RücksetzenMassiv_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rücksetzen ON ähnelt.
        /// </summary>
        public static string RücksetzenOn {
            get {
                return ResourceManager.GetString("RücksetzenOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rücksetzen: ähnelt.
        /// </summary>
        public static string RücksetzenTextBlock_Text {
            get {
                return ResourceManager.GetString("RücksetzenTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeigemodul ähnelt.
        /// </summary>
        public static string SaveAMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("SaveAMEMTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speichern unter ähnelt.
        /// </summary>
        public static string SaveAsProjekt {
            get {
                return ResourceManager.GetString("SaveAsProjekt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenspeichermodul ähnelt.
        /// </summary>
        public static string SaveDMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("SaveDMEMTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bedienmodul ähnelt.
        /// </summary>
        public static string SaveEMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("SaveEMEMTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SAVE ÄNDERUNGEN ähnelt.
        /// </summary>
        public static string SaveModification {
            get {
                return ResourceManager.GetString("SaveModification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SAVE ÄNDERUNGEN? ähnelt.
        /// </summary>
        public static string SaveModification2 {
            get {
                return ResourceManager.GetString("SaveModification2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speichern ähnelt.
        /// </summary>
        public static string SaveProjekt {
            get {
                return ResourceManager.GetString("SaveProjekt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ähnelt.
        /// </summary>
        public static string SaveProjektCancelButton_Content {
            get {
                return ResourceManager.GetString("SaveProjektCancelButton_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projekt auf der Festplatte ähnelt.
        /// </summary>
        public static string SaveProjektMetroWindow_Title {
            get {
                return ResourceManager.GetString("SaveProjektMetroWindow_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projektname: ähnelt.
        /// </summary>
        public static string SaveProjektNameLabel_Content {
            get {
                return ResourceManager.GetString("SaveProjektNameLabel_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Öffnen ähnelt.
        /// </summary>
        public static string SaveProjektOpenButton_Content {
            get {
                return ResourceManager.GetString("SaveProjektOpenButton_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speichern ähnelt.
        /// </summary>
        public static string SaveProjektSaveButton_Content {
            get {
                return ResourceManager.GetString("SaveProjektSaveButton_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projektdatei speichern unter: ähnelt.
        /// </summary>
        public static string SaveProjektWindow_SaveProjCommandExecuted_Info {
            get {
                return ResourceManager.GetString("SaveProjektWindow_SaveProjCommandExecuted_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Soll diese Datei überschrieben werden? ähnelt.
        /// </summary>
        public static string SaveProjektWindow_SaveProjCommandExecuted_MessageboxText1 {
            get {
                return ResourceManager.GetString("SaveProjektWindow_SaveProjCommandExecuted_MessageboxText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datei existiert ähnelt.
        /// </summary>
        public static string SaveProjektWindow_SaveProjCommandExecuted_MessageboxText2 {
            get {
                return ResourceManager.GetString("SaveProjektWindow_SaveProjCommandExecuted_MessageboxText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sie können ein neues Verzeichnis anlegen, indem Sie Projektdatei neu... ähnelt.
        /// </summary>
        public static string SaveProjektWindow_SaveProjCommandExecuted_MessageboxText3 {
            get {
                return ResourceManager.GetString("SaveProjektWindow_SaveProjCommandExecuted_MessageboxText3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cancel ähnelt.
        /// </summary>
        public static string SaveProjektWindow_SaveProjCommandExecuted_Result {
            get {
                return ResourceManager.GetString("SaveProjektWindow_SaveProjCommandExecuted_Result", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie einen Ablageort für die Projektdatei ähnelt.
        /// </summary>
        public static string SaveProjektWindowOpenFolderCommandExecuted_Description {
            get {
                return ResourceManager.GetString("SaveProjektWindowOpenFolderCommandExecuted_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SendMessage Error ähnelt.
        /// </summary>
        public static string Send_Error {
            get {
                return ResourceManager.GetString("Send_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SendMessage SendAllKDFData ähnelt.
        /// </summary>
        public static string SendAllKDFData {
            get {
                return ResourceManager.GetString("SendAllKDFData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SendMessage Error ähnelt.
        /// </summary>
        public static string SendError {
            get {
                return ResourceManager.GetString("SendError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SendMessage SendKaltstart Error ähnelt.
        /// </summary>
        public static string SendKaltstartError {
            get {
                return ResourceManager.GetString("SendKaltstartError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kaltstart durchgeführt ähnelt.
        /// </summary>
        public static string SendKaltstartOK {
            get {
                return ResourceManager.GetString("SendKaltstartOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Send KDF Data Error ähnelt.
        /// </summary>
        public static string SendKDFDataError {
            get {
                return ResourceManager.GetString("SendKDFDataError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SendMessage ähnelt.
        /// </summary>
        public static string SendMessage {
            get {
                return ResourceManager.GetString("SendMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sensortabelle ähnelt.
        /// </summary>
        public static string SensorTable_Title {
            get {
                return ResourceManager.GetString("SensorTable_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK ähnelt.
        /// </summary>
        public static string SensorTableOKButton_Content {
            get {
                return ResourceManager.GetString("SensorTableOKButton_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sensordaten vom Melder einlesen: ähnelt.
        /// </summary>
        public static string SensorTableWindowLoadedText {
            get {
                return ResourceManager.GetString("SensorTableWindowLoadedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Separates Einlesen gestartet ähnelt.
        /// </summary>
        public static string Separates_einlesen_gestartet {
            get {
                return ResourceManager.GetString("Separates_einlesen_gestartet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Seriennummer: ähnelt.
        /// </summary>
        public static string SerialNumberTextBlock_Text {
            get {
                return ResourceManager.GetString("SerialNumberTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read SetDateTime Error ähnelt.
        /// </summary>
        public static string SetDateTime_Error {
            get {
                return ResourceManager.GetString("SetDateTime_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read SetDateTime Error ähnelt.
        /// </summary>
        public static string SetDateTimeMassiv_Error {
            get {
                return ResourceManager.GetString("SetDateTimeMassiv_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetDateTime OK ähnelt.
        /// </summary>
        public static string SetDateTimeOK {
            get {
                return ResourceManager.GetString("SetDateTimeOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die if not disarmed ähnelt.
        /// </summary>
        public static string SetLevel4 {
            get {
                return ResourceManager.GetString("SetLevel4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read SetLevel 4 Error ähnelt.
        /// </summary>
        public static string SetLevel4_Error {
            get {
                return ResourceManager.GetString("SetLevel4_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeit stellen ähnelt.
        /// </summary>
        public static string SetTimeAndDateTextBlock_Text {
            get {
                return ResourceManager.GetString("SetTimeAndDateTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState Adr ähnelt.
        /// </summary>
        public static string ShowDevStateAdrGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateAdrGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState BMZ ähnelt.
        /// </summary>
        public static string ShowDevStateBmzGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateBmzGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState BMZstate ähnelt.
        /// </summary>
        public static string ShowDevStateBmzstateGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateBmzstateGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState Filter ähnelt.
        /// </summary>
        public static string ShowDevStateFilterGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateFilterGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState Flag ähnelt.
        /// </summary>
        public static string ShowDevStateFlagGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateFlagGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState Ident ähnelt.
        /// </summary>
        public static string ShowDevStateIdentGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateIdentGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState IDX ähnelt.
        /// </summary>
        public static string ShowDevStateIDXGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateIDXGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState IDX ähnelt.
        /// </summary>
        public static string ShowDevStateKdfIDXGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateKdfIDXGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState stateflag ähnelt.
        /// </summary>
        public static string ShowDevStateStateFlagGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateStateFlagGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState timer ähnelt.
        /// </summary>
        public static string ShowDevStateTimerGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateTimerGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DevState Typ ähnelt.
        /// </summary>
        public static string ShowDevStateTypGridViewColumn_Header {
            get {
                return ResourceManager.GetString("ShowDevStateTypGridViewColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BMZ Status ähnelt.
        /// </summary>
        public static string ShowStateBMZStateTextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateBMZStateTextBlock_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BMZ Status z: ähnelt.
        /// </summary>
        public static string ShowStateBMZStateZTextBlock_Text {
            get {
                return ResourceManager.GetString("ShowStateBMZStateZTextBlock_Text", resourceCulture);
            }
        }
    }
}
