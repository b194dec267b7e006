namespace OneU3Prog.Properties {
    public partial class Resources {
        
        public static string OpenDevStateFileAndImportData_Error {
            get {
                return ResourceManager.GetString("OpenDevStateFileAndImportData_Error", resourceCulture);
            }
        }
        
        public static string OpenDevStateFileAndImportData_OK {
            get {
                return ResourceManager.GetString("OpenDevStateFileAndImportData_OK", resourceCulture);
            }
        }
        
        public static string OpenDmemFileAndImportData_Error {
            get {
                return ResourceManager.GetString("OpenDmemFileAndImportData_Error", resourceCulture);
            }
        }
        
        public static string OpenDmemFileAndImportData_OK {
            get {
                return ResourceManager.GetString("OpenDmemFileAndImportData_OK", resourceCulture);
            }
        }
        
        public static string OpenEmemFileAndImportData_Error {
            get {
                return ResourceManager.GetString("OpenEmemFileAndImportData_Error", resourceCulture);
            }
        }
        
        public static string OpenEmemFileAndImportData_OK {
            get {
                return ResourceManager.GetString("OpenEmemFileAndImportData_OK", resourceCulture);
            }
        }
        
        public static string OpenStateOrgFileAndImportData_Error {
            get {
                return ResourceManager.GetString("OpenStateOrgFileAndImportData_Error", resourceCulture);
            }
        }
        
        public static string OpenStateOrgFileAndImportData_OK {
            get {
                return ResourceManager.GetString("OpenStateOrgFileAndImportData_OK", resourceCulture);
            }
        }
        
        public static string OpenZusDatFileAndImportData_Error {
            get {
                return ResourceManager.GetString("OpenZusDatFileAndImportData_Error", resourceCulture);
            }
        }
        
        public static string OpenZusDatFileAndImportData_OK {
            get {
                return ResourceManager.GetString("OpenZusDatFileAndImportData_OK", resourceCulture);
            }
        }
        
        public static string OrderNrImage_ToolTip {
            get {
                return ResourceManager.GetString("OrderNrImage_ToolTip", resourceCulture);
            }
        }
        
        public static string OrderNrTextBlock_Text {
            get {
                return ResourceManager.GetString("OrderNrTextBlock_Text", resourceCulture);
            }
        }
        
        public static string OverwritingAllData {
            get {
                return ResourceManager.GetString("OverwritingAllData", resourceCulture);
            }
        }
        
        public static string OverwritingSensorData {
            get {
                return ResourceManager.GetString("OverwritingSensorData", resourceCulture);
            }
        }
        
        public static string PointerListFLASHKennung_Error {
            get {
                return ResourceManager.GetString("PointerListFLASHKennung_Error", resourceCulture);
            }
        }
        
        public static string ProdDateImage_ToolTip {
            get {
                return ResourceManager.GetString("ProdDateImage_ToolTip", resourceCulture);
            }
        }
        
        public static string ProdDateTextBlock_Text {
            get {
                return ResourceManager.GetString("ProdDateTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ProductCodeImage_ToolTip {
            get {
                return ResourceManager.GetString("ProductCodeImage_ToolTip", resourceCulture);
            }
        }
        
        public static string ProductCodeTextBlock_Text {
            get {
                return ResourceManager.GetString("ProductCodeTextBlock_Text", resourceCulture);
            }
        }
        
        public static string Programm_beenden {
            get {
                return ResourceManager.GetString("Programm_beenden", resourceCulture);
            }
        }
        
        public static string Programm_gestartet {
            get {
                return ResourceManager.GetString("Programm_gestartet", resourceCulture);
            }
        }
        
        public static string Projekt_wurde_vor_dem_speichern_nicht_verändert {
            get {
                return ResourceManager.GetString("Projekt_wurde_vor_dem_speichern_nicht_verändert", resourceCulture);
            }
        }
        
        public static string Projekt_wurde_vor_dem_speichern_verändert {
            get {
                return ResourceManager.GetString("Projekt_wurde_vor_dem_speichern_verändert", resourceCulture);
            }
        }
        
        public static string ProjektDescriptionTextBlock_Text {
            get {
                return ResourceManager.GetString("ProjektDescriptionTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ProjektTabItem_Header {
            get {
                return ResourceManager.GetString("ProjektTabItem_Header", resourceCulture);
            }
        }
        
        public static string ProtokollierungTextBlock_Text {
            get {
                return ResourceManager.GetString("ProtokollierungTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ReadAllStatsTextBlock_Text {
            get {
                return ResourceManager.GetString("ReadAllStatsTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ReadAMEMDoWorkRead {
            get {
                return ResourceManager.GetString("ReadAMEMDoWorkRead", resourceCulture);
            }
        }
        
        public static string ReadAMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("ReadAMEMTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ReadAMEMTextBlock_ToolTip {
            get {
                return ResourceManager.GetString("ReadAMEMTextBlock_ToolTip", resourceCulture);
            }
        }
        
        public static string ReadBasisDeviceInfo {
            get {
                return ResourceManager.GetString("ReadBasisDeviceInfo", resourceCulture);
            }
        }
        
        public static string ReadBasisDeviceInfo_Error {
            get {
                return ResourceManager.GetString("ReadBasisDeviceInfo_Error", resourceCulture);
            }
        }
        
        public static string ReadBasisFlashDeviceInfo {
            get {
                return ResourceManager.GetString("ReadBasisFlashDeviceInfo", resourceCulture);
            }
        }
        
        public static string ReadBasisFlashDeviceInfo_Error {
            get {
                return ResourceManager.GetString("ReadBasisFlashDeviceInfo_Error", resourceCulture);
            }
        }
        
        public static string ReadBMZState {
            get {
                return ResourceManager.GetString("ReadBMZState", resourceCulture);
            }
        }
        
        public static string ReadBMZStateZ {
            get {
                return ResourceManager.GetString("ReadBMZStateZ", resourceCulture);
            }
        }
        
        public static string ReadDeviceInfo {
            get {
                return ResourceManager.GetString("ReadDeviceInfo", resourceCulture);
            }
        }
        
        public static string ReadDeviceInfo_Error {
            get {
                return ResourceManager.GetString("ReadDeviceInfo_Error", resourceCulture);
            }
        }
        
        public static string ReadDevState {
            get {
                return ResourceManager.GetString("ReadDevState", resourceCulture);
            }
        }
        
        public static string ReadDevStateItem {
            get {
                return ResourceManager.GetString("ReadDevStateItem", resourceCulture);
            }
        }
        
        public static string ReadDMEM {
            get {
                return ResourceManager.GetString("ReadDMEM", resourceCulture);
            }
        }
        
        public static string ReadDMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("ReadDMEMTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ReadDMEMTextBlock_ToolTip {
            get {
                return ResourceManager.GetString("ReadDMEMTextBlock_ToolTip", resourceCulture);
            }
        }
        
        public static string ReadEMEM {
            get {
                return ResourceManager.GetString("ReadEMEM", resourceCulture);
            }
        }
        
        public static string ReadEMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("ReadEMEMTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ReadEMEMTextBlock_ToolTip {
            get {
                return ResourceManager.GetString("ReadEMEMTextBlock_ToolTip", resourceCulture);
            }
        }
        
        public static string ReadEventOfEvents {
            get {
                return ResourceManager.GetString("ReadEventOfEvents", resourceCulture);
            }
        }
        
        public static string ReadEventsNoEvents_Error {
            get {
                return ResourceManager.GetString("ReadEventsNoEvents_Error", resourceCulture);
            }
        }
        
        public static string ReadEventsToManyErrors_Error {
            get {
                return ResourceManager.GetString("ReadEventsToManyErrors_Error", resourceCulture);
            }
        }
        
        public static string ReadEventsToManyIteration_Error {
            get {
                return ResourceManager.GetString("ReadEventsToManyIteration_Error", resourceCulture);
            }
        }
        
        public static string ReadEventUseBit_Error {
            get {
                return ResourceManager.GetString("ReadEventUseBit_Error", resourceCulture);
            }
        }
        
        public static string ReadEventUseBit2_Error {
            get {
                return ResourceManager.GetString("ReadEventUseBit2_Error", resourceCulture);
            }
        }
        
        public static string ReadInformation_Error {
            get {
                return ResourceManager.GetString("ReadInformation_Error", resourceCulture);
            }
        }
        
        public static string ReadKDF_Error {
            get {
                return ResourceManager.GetString("ReadKDF_Error", resourceCulture);
            }
        }
        
        public static string ReadKDFHeader {
            get {
                return ResourceManager.GetString("ReadKDFHeader", resourceCulture);
            }
        }
        
        public static string ReadKdfHeader_Error {
            get {
                return ResourceManager.GetString("ReadKdfHeader_Error", resourceCulture);
            }
        }
        
        public static string ReadKDFTextBlock_Text {
            get {
                return ResourceManager.GetString("ReadKDFTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ReadKDFTextBlock_ToolTip {
            get {
                return ResourceManager.GetString("ReadKDFTextBlock_ToolTip", resourceCulture);
            }
        }
        
        public static string ReadOneEvent_Error {
            get {
                return ResourceManager.GetString("ReadOneEvent_Error", resourceCulture);
            }
        }
        
        public static string ReadOneU3All {
            get {
                return ResourceManager.GetString("ReadOneU3All", resourceCulture);
            }
        }
        
        public static string ReadOneU3AllOverwriteFile {
            get {
                return ResourceManager.GetString("ReadOneU3AllOverwriteFile", resourceCulture);
            }
        }
        
        public static string ReadOneU3AllTextBlock_Text {
            get {
                return ResourceManager.GetString("ReadOneU3AllTextBlock_Text", resourceCulture);
            }
        }
        
        public static string ReadOneU3AllTextBlock_ToolTip {
            get {
                return ResourceManager.GetString("ReadOneU3AllTextBlock_ToolTip", resourceCulture);
            }
        }
        
        public static string ReadOut_Error {
            get {
                return ResourceManager.GetString("ReadOut_Error", resourceCulture);
            }
        }
        
        public static string ReadStartIndex_Error {
            get {
                return ResourceManager.GetString("ReadStartIndex_Error", resourceCulture);
            }
        }
        
        public static string ReadState {
            get {
                return ResourceManager.GetString("ReadState", resourceCulture);
            }
        }
        
        public static string ReadTimeError {
            get {
                return ResourceManager.GetString("ReadTimeError", resourceCulture);
            }
        }
    }
}
