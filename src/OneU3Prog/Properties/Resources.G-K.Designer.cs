namespace OneU3Prog.Properties {
    public partial class Resources {

        public static string GetDateTimeOn {
            get {
                return ResourceManager.GetString("GetDateTimeOn", resourceCulture);
            }
        }
        
        public static string GetTimeTextBlock_Text {
            get {
                return ResourceManager.GetString("GetTimeTextBlock.Text", resourceCulture);
            }
        }
        
        public static string GOING {
            get {
                return ResourceManager.GetString("GOING", resourceCulture);
            }
        }
        
        public static string GoingString {
            get {
                return ResourceManager.GetString("GoingString", resourceCulture);
            }
        }
        
        public static string Handalarm {
            get {
                return ResourceManager.GetString("Handalarm", resourceCulture);
            }
        }
        
        public static string HwRevisionImage_ToolTip {
            get {
                return ResourceManager.GetString("HwRevisionImage.ToolTip", resourceCulture);
            }
        }
        
        public static string HwRevisionTextBlock_Text {
            get {
                return ResourceManager.GetString("HwRevisionTextBlock.Text", resourceCulture);
            }
        }
        
        public static string IndexGridViewColumn_Header {
            get {
                return ResourceManager.GetString("IndexGridViewColumn.Header", resourceCulture);
            }
        }
        
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        public static string InnenTemperatur {
            get {
                return ResourceManager.GetString("InnenTemperatur", resourceCulture);
            }
        }
        
        public static string INTERNAL {
            get {
                return ResourceManager.GetString("INTERNAL", resourceCulture);
            }
        }
        
        public static string Karte_Netzwerkinterface {
            get {
                return ResourceManager.GetString("Karte_Netzwerkinterface", resourceCulture);
            }
        }
        
        public static string Karte_Steuerelektronik {
            get {
                return ResourceManager.GetString("Karte_Steuerelektronik", resourceCulture);
            }
        }
        
        public static string KdfBasisADAESchwelle0TextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisADAESchwelle0TextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisADAESchwelle1TextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisADAESchwelle1TextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisADDruckFilterZeitTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisADDruckFilterZeitTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisADDruckSchwelle0TextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisADDruckSchwelle0TextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisADDruckSchwelle1TextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisADDruckSchwelle1TextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisADextTankSchwelle0TextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisADextTankSchwelle0TextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisADextTankSchwelle1TextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisADextTankSchwelle1TextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisADLoeschmittelFilterZeitTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisADLoeschmittelFilterZeitTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisAdWandlerGroupBox_Header {
            get {
                return ResourceManager.GetString("KdfBasisAdWandlerGroupBox.Header", resourceCulture);
            }
        }
        
        public static string KdfBasisAETextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisAETextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisAkkuStoerTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisAkkuStoerTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisAllgemeinGroupBox_Header {
            get {
                return ResourceManager.GetString("KdfBasisAllgemeinGroupBox.Header", resourceCulture);
            }
        }
        
        public static string KdfBasisAnzeigeTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisAnzeigeTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisBatteryVoltageTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisBatteryVoltageTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisBlaetternTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisBlaetternTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisControlUnitTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisControlUnitTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisDescNameAllTreeViewItem_Header {
            get {
                return ResourceManager.GetString("KdfBasisDescNameAllTreeViewItem.Header", resourceCulture);
            }
        }
        
        public static string KdfBasisDescNameTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisDescNameTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KDFBasisDescriptionTextBlock_Text {
            get {
                return ResourceManager.GetString("KDFBasisDescriptionTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisDetektorTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisDetektorTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisDevLocationTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisDevLocationTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisDevNameTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisDevNameTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisEditTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisEditTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisExtinctionDelayTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisExtinctionDelayTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisImport_Error {
            get {
                return ResourceManager.GetString("KdfBasisImport_Error", resourceCulture);
            }
        }
        
        public static string KdfBasisImportBytes {
            get {
                return ResourceManager.GetString("KdfBasisImportBytes", resourceCulture);
            }
        }
        
        public static string KdfBasisKalibrierungGroupBox_Header {
            get {
                return ResourceManager.GetString("KdfBasisKalibrierungGroupBox.Header", resourceCulture);
            }
        }
        
        public static string KdfBasisKomponentenGroupBox_Header {
            get {
                return ResourceManager.GetString("KdfBasisKomponentenGroupBox.Header", resourceCulture);
            }
        }
        
        public static string KDFBasisLastAkkuTextBlock_Text {
            get {
                return ResourceManager.GetString("KDFBasisLastAkkuTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KDFBasisLastWartungTextBlock_Text {
            get {
                return ResourceManager.GetString("KDFBasisLastWartungTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisLuftSensFactorTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisLuftSensFactorTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisLuftSensOffsetTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisLuftSensOffsetTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisLuftSensTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisLuftSensTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisMeldungTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisMeldungTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisMenueTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisMenueTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisNetzStoerTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisNetzStoerTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisNWGroupBox_Header {
            get {
                return ResourceManager.GetString("KdfBasisNWGroupBox.Header", resourceCulture);
            }
        }
        
        public static string KDFBasisPasswordTextBlock_Text {
            get {
                return ResourceManager.GetString("KDFBasisPasswordTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisPowerSupplyTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisPowerSupplyTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KDFBasisProgramDateTextBlock_Text {
            get {
                return ResourceManager.GetString("KDFBasisProgramDateTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisProgrammTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisProgrammTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisSchwellwerteGroupBox_Header {
            get {
                return ResourceManager.GetString("KdfBasisSchwellwerteGroupBox.Header", resourceCulture);
            }
        }
        
        public static string KdfBasisSlaveTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisSlaveTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisTankTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisTankTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisTemperatureTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisTemperatureTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisTemperaturMaxTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisTemperaturMaxTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisTemperaturMinTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisTemperaturMinTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisTestTextBlock_Text {
            get {
                return ResourceManager.GetString("KdfBasisTestTextBlock.Text", resourceCulture);
            }
        }
        
        public static string KdfBasisTimeOutsGroupBox_Header {
            get {
                return ResourceManager.GetString("KdfBasisTimeOutsGroupBox.Header", resourceCulture);
            }
        }
        
        public static string KdfImport_Error {
            get {
                return ResourceManager.GetString("KdfImport_Error", resourceCulture);
            }
        }
        
        public static string KdfNWImport_Error {
            get {
                return ResourceManager.GetString("KdfNWImport_Error", resourceCulture);
            }
        }
        
        public static string KdfNWImportBytes {
            get {
                return ResourceManager.GetString("KdfNWImportBytes", resourceCulture);
            }
        }
        
        public static string KdfToLage_Error {
            get {
                return ResourceManager.GetString("KdfToLage_Error", resourceCulture);
            }
        }
    }
}
