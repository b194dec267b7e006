namespace OneU3Prog
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Windows;
    using MahApps.Metro.Controls;
    using System.IO;
    using System.ComponentModel;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using IntelHexComm.Structures;
    using System.Linq;
    using System.Windows.Forms;
    using SYLELIA.BASIS;
    using SYLELIA.NW;
    using App2;

    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Saves the current configuration for the given device type and reports a checksum of the
        /// written file in _md5. Returns false only when the chosen unit has no header; otherwise
        /// true, including for any device value not handled by the switch, in which case nothing is
        /// written and _md5 stays empty.
        /// </summary>
        public bool SaveKDF(string _fileName, string _projectName, Device _device, out string _md5)
        {
            // Out parameters must be assigned on every path, so the empty checksum is the result
            // whenever no file is written.
            _md5 = "";
            switch( _device )
                {
                case Device.NW:
                    {
                        // Without a header there is nothing to serialize, so the method reports
                        // failure before creating or truncating the target file.
                        if(KDFContent_NW != null)
                        {
                            byte[] array = FixHeaderSerializer.GetInstance().Serialize(KDFContent_NW, SYLELIA.EndianBitConverter.Little);
                            // FileMode.Create truncates an existing file, so an earlier
                            // configuration at this path is replaced, not appended to. ReadWrite
                            // access is needed because the same stream is read back for the
                            // checksum.
                            FileStream fs = new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite);

                            fs.Write(array, 0, (int)array.Length);

                            // Rewind to the start after writing; otherwise the hash would begin
                            // at the end of the stream and cover nothing.
                            fs.Position = 0;

                            // The checksum is computed from the bytes of the file as written.
                            _md5 = CalculateMD5(fs);

                            fs.Close();
                            // The byte copy is taken from exactly the bytes that were written, so
                            // what the window keeps afterwards matches the saved file.
                            KDFContent_NW_Shadow = array;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    break;
                // Open: the CSV settings sheet (TerminalUtils, CSVWriter) and GetRestDat are not part of
                // this program; without KDF_CSV_SHEET the BASIS case writes the serialized configuration.
#if KDF_CSV_SHEET
                // Writes a semicolon-separated settings sheet beside the binary file first, then
                // the binary data itself. Each block below is written only when its list has at
                // least one element, and only the first element is used; later elements are
                // ignored, except for the CAN dictionary, which writes every entry.
                case Device.BASIS:
                    {
                        var filepath = Path.GetDirectoryName(_fileName);

                        // The sheet goes into the same directory as the binary file, with its name
                        // built from the project name and the system CSV extension.
                        string filepathCSV = TerminalUtils.GetPath( filepath, TerminalUtils.kdfFileName, _projectName, TerminalUtils.systemCSVFileExtension );

                        CSVWriter csvWriter = new CSVWriter(filepathCSV);

                        // The global header is written only if at least one of the four blocks
                        // below it will produce a row, so an empty configuration does not leave an
                        // orphaned header.
                        if ((TKD_Description_List.Any() || (TKD_Allgemein_List.Any() || (TKD_Password_List.Any() || TKD_Check_List.Any()))))
                        {
                            csvWriter.CSVWriterRow("{0}", "##################### G L O B A L   D E F I N I T I O N ######################");
                            csvWriter.CSVWriterRow("{0};{1}", "[Section]","[Definition]");
                        }

                        if (TKD_Description_List.Any())
                        {
                            var kdfDesc = TKD_Description_List.First();

                            // The project name is stored as UTF-16 bytes padded with zeros. The
                            // whole array is decoded first and then cut at the first zero
                            // character, so characters whose high byte is zero stay intact.
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Desc", "", "ProjName", Encoding.Unicode.GetString(kdfDesc.ProjectName).Split('\0')[0]);
                        }
                        if (TKD_Allgemein_List.Any())
                        {
                            var kdfAllg = TKD_Allgemein_List.First();

                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "General", "", "SchedulingLib", kdfAllg.dwSchedulingLib);
                        }
                        if (TKD_Password_List.Any())
                        {
                            var kdfPass = TKD_Password_List.First();

                            // The password uses the same zero-terminated UTF-16 decoding as the
                            // project name, with the same cut at the first zero character. The
                            // desired code follows as a fifth column.
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "PW", "", "PW", Encoding.Unicode.GetString(kdfPass.Password).Split('\0')[0], kdfPass.dwDesiredCode);
                        }
                        if ( TKD_Check_List.Any() )
                        {
                            var kdfCheck = TKD_Check_List.First();

                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Version Id", "", "MAIN", kdfCheck.Major, kdfCheck.Minor);
                        }


                        if (TKD_ADC_List.Any())
                        {
                            var channelList = TKD_ADC_List.First();

                            // Each channel block starts with an empty row, a channel number row
                            // and another empty row. Channels are numbered from 0 in the sheet
                            // even though the lists are named Channel2 to Channel4 for the later
                            // ones.
                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "", "", "TKD Channel", "0");
                            csvWriter.CSVWriterRow("{0}", "");
                            // Each flag row writes the raw value as an integer, followed by its
                            // text: zero maps to the first label and any non-zero value maps to
                            // the second.
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USEADC",        Convert.ToInt32( channelList.bfCfUseAdc ),         Convert.ToInt32( channelList.bfCfUseAdc ) == 0     ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_BLOCK_FUNCTION",  Convert.ToInt32( channelList.bfCfBlockFunction ),  Convert.ToInt32( channelList.bfCfBlockFunction ) == 0  ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USE_SLOPE",      Convert.ToInt32( channelList.bfCfUseSlope ),       Convert.ToInt32( channelList.bfCfUseSlope ) == 0   ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_SLOPE_DEF",     Convert.ToInt32( channelList.bfCfSlopeDef ),      Convert.ToInt32( channelList.bfCfSlopeDef ) == 0    ? "FAST"    : "SLOW" );
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_OVERSAMPLING",   Convert.ToInt32( channelList.bfCfOversampling ),   Convert.ToInt32( channelList.bfCfOversampling ) == 0  ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_FILTER",        Convert.ToInt32( channelList.bfCfFilter ),          Convert.ToInt32( channelList.bfCfFilter ) == 0     ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USE_ADEXT",      Convert.ToInt32( channelList.bfcfUseAdExt ),     Convert.ToInt32( channelList.bfcfUseAdExt ) == 0   ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_AIN_IN",        Convert.ToInt32( channelList.bfCfAinIn ),         Convert.ToInt32( channelList.bfCfAinIn ) == 0       ? "EXT"     : "INT" );
                            // The text here depends on two flags. "MAX" is written when the test
                            // "AinFunction is zero" equals BlockFunction; for example AinFunction
                            // 0 with BlockFunction true gives MAX, and AinFunction 1 with
                            // BlockFunction true gives NORMAL. This needs bfCfBlockFunction to
                            // cast to bool.
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_AIN_FUNCTION",  Convert.ToInt32( channelList.bfCfAinFunction ),     Convert.ToInt32( channelList.bfCfAinFunction ) == 0 == (bool)channelList.bfCfBlockFunction ? "MAX" :   "NORMAL" );
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_ADEXT_MODE",    Convert.ToInt32( channelList.bfCfAdextMode ),      Convert.ToInt32( channelList.bfCfAdextMode ) == 0  ? "DISABLED" : "ENABLED" );
                        }

                        if (TKD_ADC_Channel2_List.Any())
                        {
                            var channel2 = TKD_ADC_Channel2_List.First();

                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "", "", "TKD Channel", "1");
                            csvWriter.CSVWriterRow( "{0}", "" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USEADC",   Convert.ToInt32( channel2.bfCfUseAdc ),     Convert.ToInt32( channel2.bfCfUseAdc ) == 0       ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_BLOCK_FUNCTION", Convert.ToInt32( channel2.bfCfBlockFunction ), Convert.ToInt32( channel2.bfCfBlockFunction ) == 0  ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USE_SLOPE", Convert.ToInt32( channel2.bfCfUseSlope ), Convert.ToInt32( channel2.bfCfUseSlope ) == 0  ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_SLOPE_DEF",  Convert.ToInt32( channel2.bfCfSlopeDef ), Convert.ToInt32( channel2.bfCfSlopeDef ) == 0  ? "FAST"    : "SLOW" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_OVERSAMPLING", Convert.ToInt32( channel2.bfCfOversampling ), Convert.ToInt32( channel2.bfCfOversampling ) == 0  ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_FILTER",     Convert.ToInt32( channel2.bfCfFilter ), Convert.ToInt32( channel2.bfCfFilter ) == 0  ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USE_ADEXT",   Convert.ToInt32( channel2.bfcfUseAdExt ), Convert.ToInt32( channel2.bfcfUseAdExt ) == 0  ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_AIN_IN",     Convert.ToInt32( channel2.bfCfAinIn ), Convert.ToInt32( channel2.bfCfAinIn ) == 0  ? "EXT" : "INT" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_AIN_FUNCTION", Convert.ToInt32( channel2.bfCfAinFunction ), Convert.ToInt32( channel2.bfCfAinFunction ) == 0 == (bool)channel2.bfCfBlockFunction ? "MAX" : "NORMAL" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_ADEXT_MODE", Convert.ToInt32( channel2.bfCfAdextMode ), Convert.ToInt32( channel2.bfCfAdextMode ) == 0 ? "DISABLED" : "ENABLED" );
                        }

                        if (TKD_ADC_Channel3_List.Any())
                        {
                            var channel3 = TKD_ADC_Channel3_List.First();

                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "", "", "TKD Channel", "2");
                            csvWriter.CSVWriterRow( "{0}", "" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USEADC",   Convert.ToInt32( channel3.bfCfUseAdc ), Convert.ToInt32( channel3.bfCfUseAdc ) == 0            ? "DISABLED" : "ENABLED" );
                            // The wording differs from the other channels, but the result is the
                            // same: non-zero gives ENABLED.
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_BLOCK_FUNCTION", Convert.ToInt32( channel3.bfCfBlockFunction ), (Convert.ToInt32( channel3.bfCfBlockFunction ) != 0) ? "ENABLED" : "DISABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USE_SLOPE", Convert.ToInt32( channel3.bfCfUseSlope ), Convert.ToInt32( channel3.bfCfUseSlope ) == 0 ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_SLOPE_DEF", Convert.ToInt32( channel3.bfCfSlopeDef ), Convert.ToInt32( channel3.bfCfSlopeDef ) == 0 ? "FAST" : "SLOW" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_OVERSAMPLING", Convert.ToInt32( channel3.bfCfOversampling ), Convert.ToInt32( channel3.bfCfOversampling ) == 0 ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_FILTER",     Convert.ToInt32( channel3.bfCfFilter ),     Convert.ToInt32( channel3.bfCfFilter ) == 0 ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USE_ADEXT",   Convert.ToInt32( channel3.bfcfUseAdExt ),   Convert.ToInt32( channel3.bfcfUseAdExt ) == 0 ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_AIN_IN",   Convert.ToInt32( channel3.bfCfAinIn ), Convert.ToInt32( channel3.bfCfAinIn ) == 0 ? "EXT" : "INT" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_AIN_FUNCTION", Convert.ToInt32( channel3.bfCfAinFunction ), Convert.ToInt32( channel3.bfCfAinFunction ) == 0 == (bool)channel3.bfCfBlockFunction ? "MAX" : "NORMAL" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_ADEXT_MODE", Convert.ToInt32( channel3.bfCfAdextMode ), Convert.ToInt32( channel3.bfCfAdextMode ) == 0 ? "DISABLED" : "ENABLED" );
                        }

                        if (TKD_ADC_Channel4_List.Any())
                        {
                            var channel4 = TKD_ADC_Channel4_List.First();

                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "", "", "TKD Channel", "3");
                            csvWriter.CSVWriterRow( "{0}", "" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USEADC",      Convert.ToInt32( channel4.bfCfUseAdc ), Convert.ToInt32( channel4.bfCfUseAdc ) == 0          ? "DISABLED" : "ENABLED" );
                            // "== 0 == false" means non-zero, so the output matches the other
                            // channels: non-zero gives ENABLED.
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_BLOCK_FUNCTION",    Convert.ToInt32( channel4.bfCfBlockFunction ), Convert.ToInt32( channel4.bfCfBlockFunction ) == 0 == false      ? "ENABLED" : "DISABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USE_SLOPE",        Convert.ToInt32( channel4.bfCfUseSlope ), Convert.ToInt32( channel4.bfCfUseSlope ) == 0          ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_SLOPE_DEF",       Convert.ToInt32( channel4.bfCfSlopeDef ), Convert.ToInt32( channel4.bfCfSlopeDef ) == 0          ? "FAST" : "SLOW" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_OVERSAMPLING",   Convert.ToInt32( channel4.bfCfOversampling ), Convert.ToInt32( channel4.bfCfOversampling ) == 0      ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_FILTER",         Convert.ToInt32( channel4.bfCfFilter ), Convert.ToInt32( channel4.bfCfFilter ) == 0            ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_USE_ADEXT",      Convert.ToInt32( channel4.bfcfUseAdExt ), Convert.ToInt32( channel4.bfcfUseAdExt ) == 0          ? "DISABLED" : "ENABLED" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_AIN_IN",         Convert.ToInt32( channel4.bfCfAinIn ), Convert.ToInt32( channel4.bfCfAinIn ) == 0            ? "EXT" : "INT" );
                            csvWriter.CSVWriterRow( "{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_AIN_FUNCTION",   Convert.ToInt32( channel4.bfCfAinFunction ), Convert.ToInt32( channel4.bfCfAinFunction ) == 0 == (bool)channel4.bfCfBlockFunction ? "MAX" : "NORMAL" );
                            csvWriter.CSVWriterRow("{0};{1};{2};{3};{4}", "Param", "[A] ADC", "CF_ADEXT_MODE", Convert.ToInt32(channel4.bfCfAdextMode), Convert.ToInt32(channel4.bfCfAdextMode) == 0 ? "DISABLED" : "ENABLED" );
                        }

                        // This block opens the parameter section, so the parameter header appears
                        // only when timeouts exist. If the timeout list is empty, the relay and
                        // threshold rows that follow are written without it.
                        if ( TKD_Timeouts_List.Any() )
                        {
                            var kdfTime = TKD_Timeouts_List.First();

                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0}", "#################### P A R A M E T E R    D E F I N I T I O N ####################");
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "[Section]", "[Service]", "[Name]", "[Param]");

                            // The table is read by fixed position, indices 0 to 23. The row names
                            // depend on this order, and the table must hold at least 24 entries,
                            // or the write fails with an index exception after part of the sheet
                            // is already written.
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","MongoliaFromPos", kdfTime.wCWTable[0]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","MongoliaToPos", kdfTime.wCWTable[1]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","MongoliaMagnet", kdfTime.wCWTable[2]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","MongoliaCR", kdfTime.wCWTable[3]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","CbsFromPos", kdfTime.wCWTable[4]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","CbsToPos", kdfTime.wCWTable[5]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","CbsTripToMax", kdfTime.wCWTable[6]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","TimeWT_I", kdfTime.wCWTable[7]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","TimeWT_V1", kdfTime.wCWTable[8]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","TimeWT_V2", kdfTime.wCWTable[9]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","CwWT_General", kdfTime.wCWTable[10]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","LampFrom", kdfTime.wCWTable[11]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","LampTime", kdfTime.wCWTable[12]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","LampUpdate", kdfTime.wCWTable[13]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","BzFrom", kdfTime.wCWTable[14]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","BzTime", kdfTime.wCWTable[15]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","BzUpdate", kdfTime.wCWTable[16]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","PwmMaxFrom", kdfTime.wCWTable[17]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","PwmMaxTime", kdfTime.wCWTable[18]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","PwmMaxUpdate", kdfTime.wCWTable[19]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","EpsFrom", kdfTime.wCWTable[20]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","EpsTime", kdfTime.wCWTable[21]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","EpsUpdate", kdfTime.wCWTable[22]);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","ShiftReleaseTime", kdfTime.wCWTable[23]);
                        }

                        // TKD_CheckList is a separate list from TKD_Check_List above. That list
                        // supplies the version row, while this one supplies the CRC row.
                        if (TKD_CheckList.Any())
                        {
                            TKDCheck kdfCheckList = TKD_CheckList.First();
                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0}", "#################### UPLOAD   P R O P E R T I E S ####################");
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "[Section]", "[NodeId]", "[Id]","[param]");
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "CRC", "0", "MAIN", kdfCheckList.MAIN_CRC);
                        }

                        if (TKD_ADPANEL_List.Any())
                        {
                            TKDADPanel kdfList = TKD_ADPANEL_List.First();
                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0}", "#################### WT   R E L A Y    B E H A V I O R ####################");
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "[Section]", "[NodeId]", "[Name]","[param]");
                            // Times are stored in 10 ms units and written in milliseconds; for
                            // example a stored 25 becomes 250.
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","K1_ProgrammingTime_ms", kdfList.nK1PrgTimeout_10ms * 10);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","K1_RetriggerNumber", kdfList.nK1RetriggerNumber);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","K2_ProgrammingTime_ms", kdfList.nK2PrgTimeout_10ms * 10);
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All","K2_RetriggerNumber", kdfList.nK2RetriggerNumber);
                        }

                        if (TKD_DepVoltThresh_List.Any())
                        {
                            TKDDependVoltageThresh kdfList = TKD_DepVoltThresh_List.First();
                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0}", "#################### D E P E N D   V O L T A G E    T H R E S H O L D S ####################");
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "[Section]", "[NodeId]", "[Name]", "[param]");

                            // Each value is converted to a single-precision float before
                            // formatting, so the sheet shows float precision whatever the stored
                            // type is.
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UR1_BufCaluc", Convert.ToSingle(kdfList.fUR1_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UR2_BufCaluc", Convert.ToSingle(kdfList.fUR2_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UR3_BufCaluc", Convert.ToSingle(kdfList.fUR3_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UR4_BufCaluc", Convert.ToSingle(kdfList.fUR4_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UR5_BufCaluc", Convert.ToSingle(kdfList.fUR5_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UR6_BufCaluc", Convert.ToSingle(kdfList.fUR6_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UR7_BufCaluc", Convert.ToSingle(kdfList.fUR7_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UR8_BufCaluc", Convert.ToSingle(kdfList.fUR8_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UR9_BufCaluc", Convert.ToSingle(kdfList.fUR9_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UG10_BufCaluc", Convert.ToSingle(kdfList.fUG10_BufCaluc));
                            csvWriter.CSVWriterRow("{0};{1};{2};{3}", "Param", "[0] All", "UG11_BufCaluc", Convert.ToSingle(kdfList.fUG11_BufCaluc));
                        }

                        // The email data comes from the same first ADPANEL element as the relay
                        // block. This section uses commas instead of semicolons and a $-prefixed
                        // header, so its rows have a different shape from the rest of the sheet.
                        if (TKD_ADPANEL_List.Any())
                        {
                            var kdfEmail = TKD_ADPANEL_List.First();

                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0}", "###################### E M A I L   N O T I F I C A T I O N #######################"); 
                            csvWriter.CSVWriterRow("{0}", "$Object,NodeId,Name,Param");
                            // The strings are single-byte and zero-terminated and are decoded with
                            // the current culture's ANSI code page. The sheet text can therefore
                            // differ between machines with different regional settings.
                            csvWriter.CSVWriterRow("{0},{1},{2},{3}", "Param", 0, "OperatingHoursCounter_h", Encoding.GetEncoding(System.Windows.Forms.Application.CurrentCulture.TextInfo.ANSICodePage).GetString(kdfEmail.EMailCaption_zstr.TakeWhile(x => x != 0x00).ToArray()));
                            csvWriter.CSVWriterRow("{0},{1},{2},{3}", "Param", 0, "Emailrecipient", Encoding.GetEncoding(System.Windows.Forms.Application.CurrentCulture.TextInfo.ANSICodePage).GetString(kdfEmail.EMailAdress_zstr.TakeWhile(x => x != 0x00).ToArray()));
                        }

                        if (TKD_CAN_DICT_List.Any())
                        {
                            csvWriter.CSVWriterRow("{0}", "");
                            csvWriter.CSVWriterRow("{0}", "######################## C A N   D I C T   E N T R Y ##########################");
                            csvWriter.CSVWriterRow("{0}", "$SubCommand,       CanId, Index, Sub Index, Lenght, ByteOrder, Name, Offset");
                            // Unlike the other blocks, every dictionary entry is written, in list
                            // order, one row each.
                            foreach( TKD_CAN_DICT_ENTRY canDictEntry in TKD_CAN_DICT_List )
                            {
                                string name = Encoding.GetEncoding(System.Windows.Forms.Application.CurrentCulture.TextInfo.ANSICodePage).GetString(canDictEntry.name_zstr.TakeWhile(x => x != 0x00).ToArray());

                                // Whenever a branch's condition is true, the TryParse of "0"
                                // succeeds and sets parsedIndex to 0, so these conditions depend
                                // on the name alone. parsedIndex is not read afterwards.
                                int parsedIndex = 0xFF;
                                if(name == "SwVersion" && int.TryParse("0", out parsedIndex))
                                {
                                    // The byte-order flag is cast to ConverterMode, and the sheet
                                    // shows that enum value's description text rather than the raw
                                    // flag.
                                    csvWriter.CSVWriterRow("{0},{1},{2},{3},{4},{5},{6},{7}", "SwVersion", canDictEntry.id_u16, canDictEntry.index_u16, canDictEntry.subIndex_u8, canDictEntry.length_u8, TerminalUtils.GetEnumDescription(((ConverterMode)canDictEntry.byteOrder.IntelMotorola_bool8)), Encoding.GetEncoding(System.Windows.Forms.Application.CurrentCulture.TextInfo.ANSICodePage).GetString(canDictEntry.name_zstr.TakeWhile(x => x != 0x00).ToArray()), canDictEntry.offset_u8);
                                }
                                else if(name == "PGNStart" && int.TryParse("0", out parsedIndex))
                                {
                                    // Entries named PGNStart and PGNEnd are also written with the
                                    // "SwVersion" subcommand. Every other name is written as
                                    // "RxDir".
                                    csvWriter.CSVWriterRow("{0},{1},{2},{3},{4},{5},{6},{7}", "SwVersion", canDictEntry.id_u16, canDictEntry.index_u16, canDictEntry.subIndex_u8, canDictEntry.length_u8, TerminalUtils.GetEnumDescription(((ConverterMode)canDictEntry.byteOrder.IntelMotorola_bool8)), Encoding.GetEncoding(System.Windows.Forms.Application.CurrentCulture.TextInfo.ANSICodePage).GetString(canDictEntry.name_zstr.TakeWhile(x => x != 0x00).ToArray()), canDictEntry.offset_u8);
                                }
                                else if(name == "PGNEnd" && int.TryParse("0", out parsedIndex))
                                {
                                    csvWriter.CSVWriterRow("{0},{1},{2},{3},{4},{5},{6},{7}", "SwVersion", canDictEntry.id_u16, canDictEntry.index_u16, canDictEntry.subIndex_u8, canDictEntry.length_u8, TerminalUtils.GetEnumDescription(((ConverterMode)canDictEntry.byteOrder.IntelMotorola_bool8)), Encoding.GetEncoding(System.Windows.Forms.Application.CurrentCulture.TextInfo.ANSICodePage).GetString(canDictEntry.name_zstr.TakeWhile(x => x != 0x00).ToArray()), canDictEntry.offset_u8);
                                }
                                else
                                {
                                    csvWriter.CSVWriterRow("{0},{1},{2},{3},{4},{5},{6},{7}", "RxDir", canDictEntry.id_u16, canDictEntry.index_u16, canDictEntry.subIndex_u8, canDictEntry.length_u8, TerminalUtils.GetEnumDescription(((ConverterMode)canDictEntry.byteOrder.IntelMotorola_bool8)), Encoding.GetEncoding(System.Windows.Forms.Application.CurrentCulture.TextInfo.ANSICodePage).GetString(canDictEntry.name_zstr.TakeWhile(x => x != 0x00).ToArray()), canDictEntry.offset_u8);
                                }
                            }
                        }

                        // The sheet is closed before the binary file is written, so it is complete
                        // even if writing the binary data fails afterwards.
                        csvWriter.CSVWriterClose();

                        // The binary file holds whatever GetRestDat returns. The sheet is for
                        // reading only and does not affect these bytes or the checksum.
                        byte[] array = GetRestDat();

                        // This truncates and replaces any existing file at this path, as in the NW
                        // branch.
                        FileStream fs = new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite);
                        fs.Write(array, 0, (int)array.Length);

                        // Rewind so that the checksum covers the whole file that was just written.
                        fs.Position = 0;

                        // As in the NW branch, the checksum is taken over the bytes of the file.
                        _md5 = CalculateMD5(fs);

                        fs.Close();
                    }
                    break;
#else
                // Writes the binary image of the BASIS configuration.
                case Device.BASIS:
                    {
                        // As in the NW branch, without a configuration nothing is written.
                        if (KDFContent_BASIS == null)
                        {
                            return false;
                        }
                        // The binary file holds the serialized BASIS configuration.
                        byte[] array = ConfigSerializer.Instance().Serialize(KDFContent_BASIS, SYLELIA.EndianBitConverter.Little);

                        // This truncates and replaces any existing file at this path, as in the NW
                        // branch.
                        FileStream fs = new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite);
                        fs.Write(array, 0, (int)array.Length);

                        // Rewind so that the checksum covers the whole file that was just written.
                        fs.Position = 0;

                        // As in the NW branch, the checksum is taken over the bytes of the file.
                        _md5 = CalculateMD5(fs);

                        fs.Close();
                    }
                    break;
#endif
                }
            return true;
        }
    }
}
