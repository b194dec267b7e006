#pragma warning disable 1591

namespace OneU3Prog.Properties {
    
    
    public partial class Resources {
        
        public static string KennungBMZStateError {
            get {
                return ResourceManager.GetString("KennungBMZStateError", resourceCulture);
            }
        }
        
        public static string KundendatenTabItem_Header {
            get {
                return ResourceManager.GetString("KundendatenTabItem_Header", resourceCulture);
            }
        }
        
        public static string Laden_einer_DMEM_Datei {
            get {
                return ResourceManager.GetString("Laden_einer_DMEM_Datei", resourceCulture);
            }
        }
        
        public static string Laden_einer_EMEM_Datei {
            get {
                return ResourceManager.GetString("Laden_einer_EMEM_Datei", resourceCulture);
            }
        }
        
        public static string Laden_einer_Wartungsprogramm_Projekt_Datei {
            get {
                return ResourceManager.GetString("Laden_einer_Wartungsprogramm_Projekt_Datei", resourceCulture);
            }
        }
        
        public static string LampentestMassiv_Error {
            get {
                return ResourceManager.GetString("LampentestMassiv_Error", resourceCulture);
            }
        }
        
        public static string LampentestOff {
            get {
                return ResourceManager.GetString("LampentestOff", resourceCulture);
            }
        }
        
        public static string LampentestOn {
            get {
                return ResourceManager.GetString("LampentestOn", resourceCulture);
            }
        }
        
        public static string LampentestTextBlock_Text {
            get {
                return ResourceManager.GetString("LampentestTextBlock_Text", resourceCulture);
            }
        }
        
        public static string LoadDMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("LoadDMEMTextBlock_Text", resourceCulture);
            }
        }
        
        public static string LoadEMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("LoadEMEMTextBlock_Text", resourceCulture);
            }
        }
        
        public static string LoadError {
            get {
                return ResourceManager.GetString("LoadError", resourceCulture);
            }
        }
        
        public static string LoadFileError {
            get {
                return ResourceManager.GetString("LoadFileError", resourceCulture);
            }
        }
        
        public static string LoadOneU3ProjectTextBlock_Text {
            get {
                return ResourceManager.GetString("LoadOneU3ProjectTextBlock_Text", resourceCulture);
            }
        }
        
        public static string Log_Datei_geöffnet_und_Inhalt_importiert {
            get {
                return ResourceManager.GetString("Log_Datei_geöffnet_und_Inhalt_importiert", resourceCulture);
            }
        }
        
        public static string Löschmittel {
            get {
                return ResourceManager.GetString("Löschmittel", resourceCulture);
            }
        }
        
        public static string LuftSensDevNotUpToDate {
            get {
                return ResourceManager.GetString("LuftSensDevNotUpToDate", resourceCulture);
            }
        }
        
        public static string LuftSensTableLoad_Error {
            get {
                return ResourceManager.GetString("LuftSensTableLoad_Error", resourceCulture);
            }
        }
        
        public static string Luftstrom {
            get {
                return ResourceManager.GetString("Luftstrom", resourceCulture);
            }
        }
        
        public static string MainMetroWindow_Title {
            get {
                return ResourceManager.GetString("MainMetroWindow_Title", resourceCulture);
            }
        }
        
        public static string MainWindowBuildConnectionStateText_Firmware {
            get {
                return ResourceManager.GetString("MainWindowBuildConnectionStateText_Firmware", resourceCulture);
            }
        }
        
        public static string MainWindowBuildConnectionStateText_Seriennummer {
            get {
                return ResourceManager.GetString("MainWindowBuildConnectionStateText_Seriennummer", resourceCulture);
            }
        }
        
        public static string MainWindowDeviceCheckerDoWorkException_Text {
            get {
                return ResourceManager.GetString("MainWindowDeviceCheckerDoWorkException_Text", resourceCulture);
            }
        }
        
        public static string MainWindowDeviceCheckerDoWorkLine1_Text {
            get {
                return ResourceManager.GetString("MainWindowDeviceCheckerDoWorkLine1_Text", resourceCulture);
            }
        }
        
        public static string MainWindowFinished_Fertig {
            get {
                return ResourceManager.GetString("MainWindowFinished_Fertig", resourceCulture);
            }
        }
        
        public static string MainWindowImportDefaultKDFsBasis1 {
            get {
                return ResourceManager.GetString("MainWindowImportDefaultKDFsBasis1", resourceCulture);
            }
        }
        
        public static string MainWindowImportDefaultKDFsBasis2 {
            get {
                return ResourceManager.GetString("MainWindowImportDefaultKDFsBasis2", resourceCulture);
            }
        }
        
        public static string MainWindowImportDefaultKDFsNW1 {
            get {
                return ResourceManager.GetString("MainWindowImportDefaultKDFsNW1", resourceCulture);
            }
        }
        
        public static string MainWindowImportDefaultKDFsNW2 {
            get {
                return ResourceManager.GetString("MainWindowImportDefaultKDFsNW2", resourceCulture);
            }
        }
        
        public static string MainWindowLuftSensSelectionChanged {
            get {
                return ResourceManager.GetString("MainWindowLuftSensSelectionChanged", resourceCulture);
            }
        }
        
        public static string MainWindowReadBMZStateTransferSuccess1 {
            get {
                return ResourceManager.GetString("MainWindowReadBMZStateTransferSuccess1", resourceCulture);
            }
        }
        
        public static string MainWindowReadBMZStateTransferSuccess3 {
            get {
                return ResourceManager.GetString("MainWindowReadBMZStateTransferSuccess3", resourceCulture);
            }
        }
        
        public static string MainWindowReadKdfTransferBasisSuccess {
            get {
                return ResourceManager.GetString("MainWindowReadKdfTransferBasisSuccess", resourceCulture);
            }
        }
        
        public static string MainWindowReadKdfTransferNwSuccess {
            get {
                return ResourceManager.GetString("MainWindowReadKdfTransferNwSuccess", resourceCulture);
            }
        }
        
        public static string MainWindowTransferFailedInformation {
            get {
                return ResourceManager.GetString("MainWindowTransferFailedInformation", resourceCulture);
            }
        }
        
        public static string MainWindowUpdateLuftSensTable {
            get {
                return ResourceManager.GetString("MainWindowUpdateLuftSensTable", resourceCulture);
            }
        }
        
        public static string MainWindowWriteKDFTransferSuccess {
            get {
                return ResourceManager.GetString("MainWindowWriteKDFTransferSuccess", resourceCulture);
            }
        }
        
        public static string ManufacturerDevNameTextBlock_Text {
            get {
                return ResourceManager.GetString("ManufacturerDevNameTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ManufacturerHardwareVersionImage_ToolTip {
            get {
                return ResourceManager.GetString("ManufacturerHardwareVersionImage_ToolTip", resourceCulture);
            }
        }
        
        public static string ManufacturerHardwareVersionTextBlock_Text {
            get {
                return ResourceManager.GetString("ManufacturerHardwareVersionTextBlock_Text", resourceCulture);
            }
        }
        
        public static string MelderItem {
            get {
                return ResourceManager.GetString("MelderItem", resourceCulture);
            }
        }
        
        public static string MergeKdfDataOff {
            get {
                return ResourceManager.GetString("MergeKdfDataOff", resourceCulture);
            }
        }
        
        public static string MergeKdfDataOn {
            get {
                return ResourceManager.GetString("MergeKdfDataOn", resourceCulture);
            }
        }
        
        public static string MessageBoxAbbrechenButton_Content {
            get {
                return ResourceManager.GetString("MessageBoxAbbrechenButton_Content", resourceCulture);
            }
        }
        
        public static string MessageBoxJaButton_Content {
            get {
                return ResourceManager.GetString("MessageBoxJaButton_Content", resourceCulture);
            }
        }
        
        public static string MessageBoxNeinButton_Content {
            get {
                return ResourceManager.GetString("MessageBoxNeinButton_Content", resourceCulture);
            }
        }
        
        public static string Netz {
            get {
                return ResourceManager.GetString("Netz", resourceCulture);
            }
        }
        
        public static string Netzteil {
            get {
                return ResourceManager.GetString("Netzteil", resourceCulture);
            }
        }
        
        public static string Neue_Meldung {
            get {
                return ResourceManager.GetString("Neue_Meldung", resourceCulture);
            }
        }
        
        public static string NEW {
            get {
                return ResourceManager.GetString("NEW", resourceCulture);
            }
        }
        
        public static string NewOneU3ProjectTextBlock_Text {
            get {
                return ResourceManager.GetString("NewOneU3ProjectTextBlock_Text", resourceCulture);
            }
        }
        
        public static string NoDataToSend {
            get {
                return ResourceManager.GetString("NoDataToSend", resourceCulture);
            }
        }
        
        public static string NoDiveConnected {
            get {
                return ResourceManager.GetString("NoDiveConnected", resourceCulture);
            }
        }
        
        public static string NoKdfInBasis {
            get {
                return ResourceManager.GetString("NoKdfInBasis", resourceCulture);
            }
        }
        
        public static string NoKdfInNW_Error {
            get {
                return ResourceManager.GetString("NoKdfInNW_Error", resourceCulture);
            }
        }
        
        public static string NON_EXISTET {
            get {
                return ResourceManager.GetString("NON_EXISTET", resourceCulture);
            }
        }
        
        public static string NoZusDataToWrite {
            get {
                return ResourceManager.GetString("NoZusDataToWrite", resourceCulture);
            }
        }
        
        public static string NWAtBootloader_Error {
            get {
                return ResourceManager.GetString("NWAtBootloader_Error", resourceCulture);
            }
        }
        
        public static string NWSwitchStatus {
            get {
                return ResourceManager.GetString("NWSwitchStatus", resourceCulture);
            }
        }
        
        public static string NWSwitchToApplikation {
            get {
                return ResourceManager.GetString("NWSwitchToApplikation", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OLD {
            get {
                return ResourceManager.GetString("OLD", resourceCulture);
            }
        }
        
        public static string ONE {
            get {
                return ResourceManager.GetString("ONE", resourceCulture);
            }
        }
        
        public static string OpenAmemFileAndImportData_Error {
            get {
                return ResourceManager.GetString("OpenAmemFileAndImportData_Error", resourceCulture);
            }
        }
        
        public static string OpenAmemFileAndImportData_OK {
            get {
                return ResourceManager.GetString("OpenAmemFileAndImportData_OK", resourceCulture);
            }
        }
        
        public static string OpenBmzStateFileAndImportData_Error {
            get {
                return ResourceManager.GetString("OpenBmzStateFileAndImportData_Error", resourceCulture);
            }
        }
        
        public static string OpenBmzStateFileAndImportData_OK {
            get {
                return ResourceManager.GetString("OpenBmzStateFileAndImportData_OK", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
