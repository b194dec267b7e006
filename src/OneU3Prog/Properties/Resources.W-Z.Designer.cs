namespace OneU3Prog.Properties {
    
    
    public partial class Resources {

        public static string WaitPlease {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31100), resourceCulture);
            }
        }

        public static string WaitXSec {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31121), resourceCulture);
            }
        }

        public static string Warning {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31138), resourceCulture);
            }
        }

        public static string Wartung {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31153), resourceCulture);
            }
        }

        public static string WartungMassiv_Error {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31168), resourceCulture);
            }
        }

        public static string WartungOn {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31207), resourceCulture);
            }
        }

        public static string Wert_0_is_ungueltig__Wert_zwischen_0_und_255_gueltig {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31226), resourceCulture);
            }
        }

        public static string Wert_0_is_ungueltig__Wert_zwischen_0_und_4294967295_gueltig {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31331), resourceCulture);
            }
        }

        public static string Wert_0_is_ungueltig__Wert_zwischen_0_und_65535_gueltig {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31450), resourceCulture);
            }
        }

        public static string Wert_0_is_ungueltig__Wert_zwischen_32768_und_32767_gueltig {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31559), resourceCulture);
            }
        }

        public static string WriteAdress {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31676), resourceCulture);
            }
        }

        public static string WriteBaseAdress {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31699), resourceCulture);
            }
        }

        public static string WriteFirmwareKommando_Error {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31730), resourceCulture);
            }
        }

        public static string WriteFirmwareSendData_Error {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31785), resourceCulture);
            }
        }

        public static string WriteFirmwareTextBlock_Text {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31840), resourceCulture);
            }
        }

        public static string WriteFirmwareTextBlock_ToolTip {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31895), resourceCulture);
            }
        }

        public static string WriteFirmwareWriteAdress {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(31956), resourceCulture);
            }
        }

        public static string WriteKDF_Error {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32005), resourceCulture);
            }
        }

        public static string WriteKDFTextBlock_Text {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32034), resourceCulture);
            }
        }

        public static string WriteKDFTextBlock_ToolTip {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32079), resourceCulture);
            }
        }

        public static string WriteOneU3AllTextBlock_Text {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32130), resourceCulture);
            }
        }

        public static string WriteOneU3AllTextBlock_ToolTip {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32185), resourceCulture);
            }
        }

        public static string WriteZusDataError {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32246), resourceCulture);
            }
        }

        public static string WriteZusDataOK {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32281), resourceCulture);
            }
        }

        public static string ZeitGridViewColumn_Header {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32310), resourceCulture);
            }
        }

        public static string Zentrale {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32361), resourceCulture);
            }
        }

        public static string ZündC {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32378), resourceCulture);
            }
        }

        public static string Zündkondensator {
            get {
                return ResourceManager.GetString(App2.StringResources.ReadString(32389), resourceCulture);
            }
        }
    }
}
