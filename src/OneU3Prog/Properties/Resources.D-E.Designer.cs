namespace OneU3Prog.Properties {
    
    
    public partial class Resources {
        
        public static string DatePickerMittwochTextBlock_Text {
            get {
                return ResourceManager.GetString("DatePickerMittwochTextBlock_Text", resourceCulture);
            }
        }
        
        public static string DatePickerMontagTextBlock_Text {
            get {
                return ResourceManager.GetString("DatePickerMontagTextBlock_Text", resourceCulture);
            }
        }
        
        public static string DatePickerSamstagTextBlock_Text {
            get {
                return ResourceManager.GetString("DatePickerSamstagTextBlock_Text", resourceCulture);
            }
        }
        
        public static string DatePickerSonntagTextBlock_Text {
            get {
                return ResourceManager.GetString("DatePickerSonntagTextBlock_Text", resourceCulture);
            }
        }
        
        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        public static string DeleteDMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("DeleteDMEMTextBlock_Text", resourceCulture);
            }
        }
        
        public static string DeleteEMEMTextBlock_Text {
            get {
                return ResourceManager.GetString("DeleteEMEMTextBlock_Text", resourceCulture);
            }
        }
        
        public static string DeleteFlashPage_Error {
            get {
                return ResourceManager.GetString("DeleteFlashPage_Error", resourceCulture);
            }
        }
        
        public static string DeviceModus_OK {
            get {
                return ResourceManager.GetString("DeviceModus_OK", resourceCulture);
            }
        }
        
        public static string DeviceModusNew_OK {
            get {
                return ResourceManager.GetString("DeviceModusNew_OK", resourceCulture);
            }
        }
        
        public static string DevState_Header {
            get {
                return ResourceManager.GetString("DevState_Header", resourceCulture);
            }
        }
        
        public static string DEVTYP_ {
            get {
                return ResourceManager.GetString("DEVTYP_", resourceCulture);
            }
        }
        
        public static string DEVTYP_BLOCK {
            get {
                return ResourceManager.GetString("DEVTYP_BLOCK", resourceCulture);
            }
        }
        
        public static string DEVTYP_BMZ {
            get {
                return ResourceManager.GetString("DEVTYP_BMZ", resourceCulture);
            }
        }
        
        public static string DEVTYP_HAND {
            get {
                return ResourceManager.GetString("DEVTYP_HAND", resourceCulture);
            }
        }
        
        public static string DEVTYP_LOEOUT {
            get {
                return ResourceManager.GetString("DEVTYP_LOEOUT", resourceCulture);
            }
        }
        
        public static string DEVTYP_LOESTOER {
            get {
                return ResourceManager.GetString("DEVTYP_LOESTOER", resourceCulture);
            }
        }
        
        public static string DEVTYP_MELDER {
            get {
                return ResourceManager.GetString("DEVTYP_MELDER", resourceCulture);
            }
        }
        
        public static string DEVTYP_RELAIS {
            get {
                return ResourceManager.GetString("DEVTYP_RELAIS", resourceCulture);
            }
        }
        
        public static string DisconnectAllFTDIDevices {
            get {
                return ResourceManager.GetString("DisconnectAllFTDIDevices", resourceCulture);
            }
        }
        
        public static string DMEMTabItem_Header {
            get {
                return ResourceManager.GetString("DMEMTabItem_Header", resourceCulture);
            }
        }
        
        public static string Drucksensor {
            get {
                return ResourceManager.GetString("Drucksensor", resourceCulture);
            }
        }
        
        public static string DuringTransmissionError {
            get {
                return ResourceManager.GetString("DuringTransmissionError", resourceCulture);
            }
        }
        
        public static string EC_ {
            get {
                return ResourceManager.GetString("EC_", resourceCulture);
            }
        }
        
        public static string EC_AE_SCHWELLEN {
            get {
                return ResourceManager.GetString("EC_AE_SCHWELLEN", resourceCulture);
            }
        }
        
        public static string EC_AE_STOER {
            get {
                return ResourceManager.GetString("EC_AE_STOER", resourceCulture);
            }
        }
        
        public static string EC_AKKU_RISTOER {
            get {
                return ResourceManager.GetString("EC_AKKU_RISTOER", resourceCulture);
            }
        }
        
        public static string EC_AKKUGETAUSCHT {
            get {
                return ResourceManager.GetString("EC_AKKUGETAUSCHT", resourceCulture);
            }
        }
        
        public static string EC_AKKULEER {
            get {
                return ResourceManager.GetString("EC_AKKULEER", resourceCulture);
            }
        }
        
        public static string EC_AKKUSTOER {
            get {
                return ResourceManager.GetString("EC_AKKUSTOER", resourceCulture);
            }
        }
        
        public static string EC_AKKUTAUSCH {
            get {
                return ResourceManager.GetString("EC_AKKUTAUSCH", resourceCulture);
            }
        }
        
        public static string EC_BLOCK_ALARM {
            get {
                return ResourceManager.GetString("EC_BLOCK_ALARM", resourceCulture);
            }
        }
        
        public static string EC_BLOCK_STOER {
            get {
                return ResourceManager.GetString("EC_BLOCK_STOER", resourceCulture);
            }
        }
        
        public static string EC_COM_ERROR {
            get {
                return ResourceManager.GetString("EC_COM_ERROR", resourceCulture);
            }
        }
        
        public static string EC_COMERROR_DISPLAY {
            get {
                return ResourceManager.GetString("EC_COMERROR_DISPLAY", resourceCulture);
            }
        }
        
        public static string EC_CSTOER {
            get {
                return ResourceManager.GetString("EC_CSTOER", resourceCulture);
            }
        }
        
        public static string EC_EBENE1 {
            get {
                return ResourceManager.GetString("EC_EBENE1", resourceCulture);
            }
        }
        
        public static string EC_EBENE2 {
            get {
                return ResourceManager.GetString("EC_EBENE2", resourceCulture);
            }
        }
        
        public static string EC_EBENE3 {
            get {
                return ResourceManager.GetString("EC_EBENE3", resourceCulture);
            }
        }
        
        public static string EC_EBENE4 {
            get {
                return ResourceManager.GetString("EC_EBENE4", resourceCulture);
            }
        }
        
        public static string EC_ERROR_BIOSCS {
            get {
                return ResourceManager.GetString("EC_ERROR_BIOSCS", resourceCulture);
            }
        }
        
        public static string EC_ERROR_FALSCHE_APPL {
            get {
                return ResourceManager.GetString("EC_ERROR_FALSCHE_APPL", resourceCulture);
            }
        }
        
        public static string EC_ERROR_FALSCHE_COPROFIRMWARE {
            get {
                return ResourceManager.GetString("EC_ERROR_FALSCHE_COPROFIRMWARE", resourceCulture);
            }
        }
        
        public static string EC_ERROR_KDFCS {
            get {
                return ResourceManager.GetString("EC_ERROR_KDFCS", resourceCulture);
            }
        }
        
        public static string EC_ERROR_ROMCS {
            get {
                return ResourceManager.GetString("EC_ERROR_ROMCS", resourceCulture);
            }
        }
        
        public static string EC_ERROR_STACK {
            get {
                return ResourceManager.GetString("EC_ERROR_STACK", resourceCulture);
            }
        }
        
        public static string EC_ERROR_TASKCOUNT {
            get {
                return ResourceManager.GetString("EC_ERROR_TASKCOUNT", resourceCulture);
            }
        }
        
        public static string EC_ERROR_TASKSCHUBS {
            get {
                return ResourceManager.GetString("EC_ERROR_TASKSCHUBS", resourceCulture);
            }
        }
        
        public static string EC_ERROR_ZDATA {
            get {
                return ResourceManager.GetString("EC_ERROR_ZDATA", resourceCulture);
            }
        }
        
        public static string EC_EXT_BLOCK {
            get {
                return ResourceManager.GetString("EC_EXT_BLOCK", resourceCulture);
            }
        }
        
        public static string EC_FEUER1 {
            get {
                return ResourceManager.GetString("EC_FEUER1", resourceCulture);
            }
        }
        
        public static string EC_FEUER2 {
            get {
                return ResourceManager.GetString("EC_FEUER2", resourceCulture);
            }
        }
        
        public static string EC_HAND_ALARM {
            get {
                return ResourceManager.GetString("EC_HAND_ALARM", resourceCulture);
            }
        }
        
        public static string EC_HAND_STOER {
            get {
                return ResourceManager.GetString("EC_HAND_STOER", resourceCulture);
            }
        }
        
        public static string EC_KALTSTART {
            get {
                return ResourceManager.GetString("EC_KALTSTART", resourceCulture);
            }
        }
        
        public static string EC_KEIN_KDF {
            get {
                return ResourceManager.GetString("EC_KEIN_KDF", resourceCulture);
            }
        }
        
        public static string EC_LADESTOER {
            get {
                return ResourceManager.GetString("EC_LADESTOER", resourceCulture);
            }
        }
        
        public static string EC_LOE_ANSTEUERN {
            get {
                return ResourceManager.GetString("EC_LOE_ANSTEUERN", resourceCulture);
            }
        }
        
        public static string EC_LOESCH_LEER {
            get {
                return ResourceManager.GetString("EC_LOESCH_LEER", resourceCulture);
            }
        }
        
        public static string EC_LOESCH_STOER {
            get {
                return ResourceManager.GetString("EC_LOESCH_STOER", resourceCulture);
            }
        }
        
        public static string EC_LOESCHEN {
            get {
                return ResourceManager.GetString("EC_LOESCHEN", resourceCulture);
            }
        }
        
        public static string EC_LOESCHERROR {
            get {
                return ResourceManager.GetString("EC_LOESCHERROR", resourceCulture);
            }
        }
        
        public static string EC_LOESCHMITTEL_FILTERZEIT {
            get {
                return ResourceManager.GetString("EC_LOESCHMITTEL_FILTERZEIT", resourceCulture);
            }
        }
        
        public static string EC_LOESCHOK {
            get {
                return ResourceManager.GetString("EC_LOESCHOK", resourceCulture);
            }
        }
        
        public static string EC_LUFT_FILTERZEIT {
            get {
                return ResourceManager.GetString("EC_LUFT_FILTERZEIT", resourceCulture);
            }
        }
        
        public static string EC_LUFT_HIGH {
            get {
                return ResourceManager.GetString("EC_LUFT_HIGH", resourceCulture);
            }
        }
        
        public static string EC_LUFT_LOW {
            get {
                return ResourceManager.GetString("EC_LUFT_LOW", resourceCulture);
            }
        }
        
        public static string EC_LUFT_SCHWELLEN {
            get {
                return ResourceManager.GetString("EC_LUFT_SCHWELLEN", resourceCulture);
            }
        }
    }
}
