namespace OneU3Prog.Properties {
    public partial class Resources {
        
        public static string EC_NETERROR_FLAG {
            get {
                return ResourceManager.GetString("EC_NETERROR_FLAG", resourceCulture);
            }
        }
        
        public static string EC_NETZAUSFALL {
            get {
                return ResourceManager.GetString("EC_NETZAUSFALL", resourceCulture);
            }
        }
        
        public static string EC_NEUSTART {
            get {
                return ResourceManager.GetString("EC_NEUSTART", resourceCulture);
            }
        }
        
        public static string EC_OBJRUHE {
            get {
                return ResourceManager.GetString("EC_OBJRUHE", resourceCulture);
            }
        }
        
        public static string EC_REMOTE_START {
            get {
                return ResourceManager.GetString("EC_REMOTE_START", resourceCulture);
            }
        }
        
        public static string EC_RESET {
            get {
                return ResourceManager.GetString("EC_RESET", resourceCulture);
            }
        }
        
        public static string EC_REVISION {
            get {
                return ResourceManager.GetString("EC_REVISION", resourceCulture);
            }
        }
        
        public static string EC_SENS1_ALARM {
            get {
                return ResourceManager.GetString("EC_SENS1_ALARM", resourceCulture);
            }
        }
        
        public static string EC_SENS1_STOER {
            get {
                return ResourceManager.GetString("EC_SENS1_STOER", resourceCulture);
            }
        }
        
        public static string EC_SENS2_ALARM {
            get {
                return ResourceManager.GetString("EC_SENS2_ALARM", resourceCulture);
            }
        }
        
        public static string EC_SENS2_STOER {
            get {
                return ResourceManager.GetString("EC_SENS2_STOER", resourceCulture);
            }
        }
        
        public static string EC_STOERUNG {
            get {
                return ResourceManager.GetString("EC_STOERUNG", resourceCulture);
            }
        }
        
        public static string EC_STOERUNG_AKKU_VOR {
            get {
                return ResourceManager.GetString("EC_STOERUNG_AKKU_VOR", resourceCulture);
            }
        }
        
        public static string EC_STOERUNG_NETZ_VOR {
            get {
                return ResourceManager.GetString("EC_STOERUNG_NETZ_VOR", resourceCulture);
            }
        }
        
        public static string EC_STOERUNG_SYS {
            get {
                return ResourceManager.GetString("EC_STOERUNG_SYS", resourceCulture);
            }
        }
        
        public static string EC_STOERUNG1 {
            get {
                return ResourceManager.GetString("EC_STOERUNG1", resourceCulture);
            }
        }
        
        public static string EC_STOERUNG2 {
            get {
                return ResourceManager.GetString("EC_STOERUNG2", resourceCulture);
            }
        }
        
        public static string EC_SYSERROR {
            get {
                return ResourceManager.GetString("EC_SYSERROR", resourceCulture);
            }
        }
        
        public static string EC_TEMP_ZU_HOCH {
            get {
                return ResourceManager.GetString("EC_TEMP_ZU_HOCH", resourceCulture);
            }
        }
        
        public static string EC_TEMP_ZU_NIEDRIG {
            get {
                return ResourceManager.GetString("EC_TEMP_ZU_NIEDRIG", resourceCulture);
            }
        }
        
        public static string EC_UEXTSTOER {
            get {
                return ResourceManager.GetString("EC_UEXTSTOER", resourceCulture);
            }
        }
        
        public static string EC_UHR_STELLEN {
            get {
                return ResourceManager.GetString("EC_UHR_STELLEN", resourceCulture);
            }
        }
        
        public static string EC_UNKNOWN {
            get {
                return ResourceManager.GetString("EC_UNKNOWN", resourceCulture);
            }
        }
        
        public static string EC_UNUSED {
            get {
                return ResourceManager.GetString("EC_UNUSED", resourceCulture);
            }
        }
        
        public static string EC_VENTIL_STOER {
            get {
                return ResourceManager.GetString("EC_VENTIL_STOER", resourceCulture);
            }
        }
        
        public static string EC_WARTUNG {
            get {
                return ResourceManager.GetString("EC_WARTUNG", resourceCulture);
            }
        }
        
        public static string EIGENE_BMZ {
            get {
                return ResourceManager.GetString("EIGENE_BMZ", resourceCulture);
            }
        }
        
        public static string Einlesen_bei_USB_Verbindung_gestartet {
            get {
                return ResourceManager.GetString("Einlesen_bei_USB_Verbindung_gestartet", resourceCulture);
            }
        }
        
        public static string EMEMTabItem_Header {
            get {
                return ResourceManager.GetString("EMEMTabItem_Header", resourceCulture);
            }
        }
        
        public static string EndCommunicationAkkutausch {
            get {
                return ResourceManager.GetString("EndCommunicationAkkutausch", resourceCulture);
            }
        }

        public static string EndCommunicationBMZState {
            get {
                return ResourceManager.GetString("EndCommunicationBMZState", resourceCulture);
            }
        }

        public static string EndCommunicationDeleteEMEM {
            get {
                return ResourceManager.GetString("EndCommunicationDeleteEMEM", resourceCulture);
            }
        }

        public static string EndCommunicationDMEM {
            get {
                return ResourceManager.GetString("EndCommunicationDMEM", resourceCulture);
            }
        }

        public static string EndCommunicationGSetDateTime {
            get {
                return ResourceManager.GetString("EndCommunicationGSetDateTime", resourceCulture);
            }
        }

        public static string EndCommunicationLampentest {
            get {
                return ResourceManager.GetString("EndCommunicationLampentest", resourceCulture);
            }
        }

        public static string EndCommunicationReadAMEM {
            get {
                return ResourceManager.GetString("EndCommunicationReadAMEM", resourceCulture);
            }
        }

        public static string EndCommunicationReadDevState {
            get {
                return ResourceManager.GetString("EndCommunicationReadDevState", resourceCulture);
            }
        }

        public static string EndCommunicationReadDMEM {
            get {
                return ResourceManager.GetString("EndCommunicationReadDMEM", resourceCulture);
            }
        }

        public static string EndCommunicationReadEMEM {
            get {
                return ResourceManager.GetString("EndCommunicationReadEMEM", resourceCulture);
            }
        }

        public static string EndCommunicationReadKdfBasis {
            get {
                return ResourceManager.GetString("EndCommunicationReadKdfBasis", resourceCulture);
            }
        }

        public static string EndCommunicationReadKdfNW {
            get {
                return ResourceManager.GetString("EndCommunicationReadKdfNW", resourceCulture);
            }
        }

        public static string EndCommunicationReadState {
            get {
                return ResourceManager.GetString("EndCommunicationReadState", resourceCulture);
            }
        }

        public static string EndCommunicationReadZusData {
            get {
                return ResourceManager.GetString("EndCommunicationReadZusData", resourceCulture);
            }
        }

        public static string EndCommunicationRevision {
            get {
                return ResourceManager.GetString("EndCommunicationRevision", resourceCulture);
            }
        }

        public static string EndCommunicationRücksetzen {
            get {
                return ResourceManager.GetString("EndCommunicationRücksetzen", resourceCulture);
            }
        }

        public static string EndCommunicationRücksetzenEV {
            get {
                return ResourceManager.GetString("EndCommunicationRücksetzenEV", resourceCulture);
            }
        }

        public static string EndCommunicationSetDateTime {
            get {
                return ResourceManager.GetString("EndCommunicationSetDateTime", resourceCulture);
            }
        }

        public static string EndCommunicationWartung {
            get {
                return ResourceManager.GetString("EndCommunicationWartung", resourceCulture);
            }
        }

        public static string EndCommunicationWriteFirmware {
            get {
                return ResourceManager.GetString("EndCommunicationWriteFirmware", resourceCulture);
            }
        }

        public static string EndCommunicationWriteKdfBasis {
            get {
                return ResourceManager.GetString("EndCommunicationWriteKdfBasis", resourceCulture);
            }
        }

        public static string EndCommunicationWriteKdfNW {
            get {
                return ResourceManager.GetString("EndCommunicationWriteKdfNW", resourceCulture);
            }
        }

        public static string EndCommunicationWriteZusData {
            get {
                return ResourceManager.GetString("EndCommunicationWriteZusData", resourceCulture);
            }
        }

        public static string EreignissGridViewColumn_Header {
            get {
                return ResourceManager.GetString("EreignissGridViewColumn_Header", resourceCulture);
            }
        }
        
        public static string EreignisspeicherTabItem_Header {
            get {
                return ResourceManager.GetString("EreignisspeicherTabItem_Header", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorSendSOC {
            get {
                return ResourceManager.GetString("ErrorSendSOC", resourceCulture);
            }
        }
        
        public static string EXISTET {
            get {
                return ResourceManager.GetString("EXISTET", resourceCulture);
            }
        }
        
        public static string EXTERN {
            get {
                return ResourceManager.GetString("EXTERN", resourceCulture);
            }
        }
        
        public static string externeAkustik {
            get {
                return ResourceManager.GetString("externeAkustik", resourceCulture);
            }
        }
        
        public static string extLöschmittel {
            get {
                return ResourceManager.GetString("extLöschmittel", resourceCulture);
            }
        }
        
        public static string extTank {
            get {
                return ResourceManager.GetString("extTank", resourceCulture);
            }
        }
        
        public static string FileNoData_Error {
            get {
                return ResourceManager.GetString("FileNoData_Error", resourceCulture);
            }
        }
        
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        public static string Firmware_öffnen {
            get {
                return ResourceManager.GetString("Firmware_öffnen", resourceCulture);
            }
        }
        
        public static string FirmwareTabItem_Header {
            get {
                return ResourceManager.GetString("FirmwareTabItem_Header", resourceCulture);
            }
        }
        
        public static string FtdiOnWork {
            get {
                return ResourceManager.GetString("FtdiOnWork", resourceCulture);
            }
        }
        
        public static string GerätAuswählen {
            get {
                return ResourceManager.GetString("GerätAuswählen", resourceCulture);
            }
        }
        
        public static string GetDateTimeMassiv_Error {
            get {
                return ResourceManager.GetString("GetDateTimeMassiv_Error", resourceCulture);
            }
        }
    }
}
