using SYLELIA;
using SYLELIA.BASIS;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace App2
{
    /// <summary>
    /// Reads a device configuration file table by table, checks each record's checksum and the file
    /// checksum, and reports results through InfoBoxUpdated.
    /// </summary>
    internal class TableSerializer
    {
        /// <summary>
        /// Static event, so every subscriber gets messages from any read. Each raise is guarded by
        /// a null check because reports are optional.
        /// </summary>
        public static event CreateEvents.UpdateInfoBoxEventHandler InfoBoxUpdated;

        private TableSerializer()
        {
        }

        /// <summary>
        /// The shared instance starts from Holder121.Handle. A new TableSerializer is built only
        /// when that is null.
        /// </summary>
        private static TableSerializer instance = Holder121.Handle;

        /// <summary>
        /// Returns the shared serializer, creating it on first use if the field is still null. The
        /// creation is not locked, so callers should reach it from one thread.
        /// </summary>
        public static TableSerializer GetInstance()
        {
            if (instance == null)
            {
                instance = new TableSerializer();
            }
            return instance;
        }

        /// <summary>
        /// Removes the first entry whose code matches targetCode, but only when the match count is
        /// above the stored threshold and Holder1292 accepts it. ReadTables calls this for every
        /// known table it meets. Whatever is left in the list afterwards is the set of expected
        /// structures the file did not contain, which is reported at the end.
        /// </summary>
        private static void PruneStructure(List<KeyValuePair<char, string>> structures, ushort targetCode)
        {
            IEnumerable<KeyValuePair<char, string>> matches;
            //Finds the structure.
            matches = structures.Where(pair => AzureDomeHolder.Call(ref pair) == targetCode);
            // Count() and First() each run the Where again. The list must not change between them
            // or they could see different entries.
            if (matches.Count() > BinaryResources.ReadInt32(16436))
            {
                if (Holder1292.Invoke(structures, matches.First()))
                {
                    // The result is not used. A failed removal only means the structure is
                    // reported as missing later.
                    bool removed = InstanceHolder38.Invoke(structures, matches.First());
                }
            }
        }

        /// <summary>
        /// Parses the header, then walks every field descriptor and reads its records. It checks
        /// each record, then the whole-file checksum, then the header flags. Status is only
        /// reported through the event. The return value is a fixed constant, so callers cannot use
        /// it to tell success from failure.
        /// </summary>
        public bool ReadTables(EndianBinaryReader reader, FixHeaderClass fixHeader)
        {
            // The header has to be parsed first because it fills fixHeader's field list and file
            // size, which everything below depends on. It also clears old field entries, so
            // reading again does not duplicate them.
            WriteHeader(reader, fixHeader);

            // UWIndex is the absolute stream offset of the current record. Each table resets it to
            // its own offset.
            uint UWIndex; UWIndex = (uint)BinaryResources.ReadInt32(16440);
            // Factory decides whether the unmatched-structure report is given after the loop. It
            // can only be changed by the branch below that runs when a descriptor is null.
            bool Factory; Factory = (byte)BinaryResources.ReadInt32(16444) != 0;
            bool Align;
            // Any record read that yields entries sets Align, and a set Align keeps
            // ResetHeaderFlags from running at the end.
            Align = (byte)BinaryResources.ReadInt32(16448) != 0;
            PropertyGrid ContentViewer;
            // Every parsed record is bound to this grid in turn, so only the last record read
            // stays on show.
            ContentViewer = PropertyGridFactory.Call();
            // Works on a copy of the known structure list, so pruning it does not change the
            // shared list.
            List<KeyValuePair<char, string>> structureList = Arpeggio.Call(Holder105.Call().structuresList);
            int indexS;
            int indexH;
            // Enumerates the field descriptors of a HeaderList entry chosen by a stored index, not
            // fixHeader's own list. The enumerator is disposed in the finally block even when a
            // read throws.
            IEnumerator<DataFieldClass> fields = InstanceHolder46.Invoke(InstanceHolder603.Invoke(BarnHolder.Invoke(QuartersHolder.Call().HeaderList, BinaryResources.ReadInt32(16452))));
            try
            {
                while (Sequencer.Invoke(fields))
                {
                    DataFieldClass dataField = Holder0434.Invoke(fields);
                    // A null descriptor skips the switch and drops to the Factory check below.
                    if (dataField != null)
                    {
                        char fieldCode = StaticHolder093.Invoke(dataField);
                        // The field code is offset by a stored constant before the switch, so the
                        // case labels are relative codes, not raw characters. Codes with no case
                        // go to the default branch, which keeps the raw bytes.
                        switch (fieldCode - BinaryResources.ReadInt32(16456))
                        {
                            // General-settings table. All typed cases below follow the same steps:
                            // prune, seek, read, re-serialise, compare checksum, report, bind,
                            // store, advance.
                            case 17:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                // Records are laid out back to back from the field offset, each
                                // one field-length long. For example, with offset 0x100 and length
                                // 0x20, records sit at 0x100, 0x120, 0x140 and so on.
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16460);
                                // The record count is read again on each pass. A count of zero, or
                                // below the start value, reads nothing.
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDAllgemein general = Holder0902.Call();
                                    // Seeks to the record's absolute start. The returned position
                                    // is not used.
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16464));
                                    try
                                    {
                                        // Passed by ref because the record reader may consume or
                                        // change it. The loop advances with the field length, not
                                        // with this variable.
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        Sentinel2.Invoke(general, reader, ref length);
                                        if (FalconHolder2.Invoke(general).Any()) { Align = (byte)BinaryResources.ReadInt32(16468) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    // Moves the reader back from wherever the record read stopped.
                                    // That puts it on the stored checksum byte that the comparison
                                    // below reads.
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16472));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    // Writes the parsed record out again in the same byte order.
                                    // Its computed checksum comes out at a fixed position in the
                                    // memory stream.
                                    SerialPortOptions.Invoke(general, writer, EndianProvider.Call());
                                    // Places the writer on that checksum position so both sides
                                    // are read at the same relative place.
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16476));
                                    // Compares the byte-cast checksum of the re-serialised record
                                    // with the byte in the file. A mismatch means the parsed
                                    // record and the bytes on disk disagree.
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        // Record numbers in messages are indexS plus a constant
                                        // offset, so they may not be zero-based.
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(39236),
                                                (object)(indexS + BinaryResources.ReadInt32(16480))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16484), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16488));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(39359),
                                            (object)(indexS + BinaryResources.ReadInt32(16492)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16496), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16500));
                                    // Binds the record even when its checksum failed, so bad
                                    // records can still be inspected.
                                    PropertyGridBinder.Invoke(ContentViewer, general);
                                    // The record is added to fixHeader's list for this table
                                    // whether or not the check passed.
                                    StaticHolder132.Invoke(AmberKnoll.Invoke(fixHeader), general);
                                    // Moves on by the declared field length, so a short read or an
                                    // over-read inside the record does not shift later records.
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16504);
                                }
                                // Skips the Factory check below. Every branch of the switch ends
                                // this way.
                                continue;
                            // Text table, handled with the same steps as the general table.
                            case 18:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16508);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDText text = TextTableFactory.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16512));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        TargetCatalog.Invoke(text, reader, ref length);
                                        if (Holder130.Invoke(text).Any()) { Align = (byte)BinaryResources.ReadInt32(16516) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16520));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    ReefHolder.Invoke(text, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16524));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(39430),
                                                (object)(indexS + BinaryResources.ReadInt32(16528))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16532), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16536));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(39543),
                                            (object)(indexS + BinaryResources.ReadInt32(16540)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16544), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16548));
                                    PropertyGridBinder.Invoke(ContentViewer, text);
                                    // Stored in fixHeader's text list even when the checksum
                                    // failed.
                                    HexLineReader.Invoke(Funnel.Invoke(fixHeader), text);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16552);
                                }
                                continue;
                            // System-text table, handled the same way.
                            case 24:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16556);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDSysText sysText = InstanceHolder6.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16560));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        InstanceHolder232.Invoke(sysText, reader, ref length);
                                        if (GoldNodeHolder.Invoke(sysText).Any()) { Align = (byte)BinaryResources.ReadInt32(16564) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16568));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    StaticHolder53.Invoke(sysText, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16572));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(39604),
                                                (object)(indexS + BinaryResources.ReadInt32(16576))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16580), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16584));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(39717),
                                            (object)(indexS + BinaryResources.ReadInt32(16588)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16592), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16596));
                                    PropertyGridBinder.Invoke(ContentViewer, sysText);
                                    SysTextListAdder.Invoke(HavenHolder.Invoke(fixHeader), sysText);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16600);
                                }
                                continue;
                            // Character table, handled the same way.
                            case 2:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16604);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDChar charTable = FjordHollow.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16608));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        CharTableReader.Invoke(charTable, reader, ref length);
                                        if (EddyHolder2.Invoke(charTable).Any()) { Align = (byte)BinaryResources.ReadInt32(16612) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16616));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    Sentinel77.Invoke(charTable, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16620));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(39778),
                                                (object)(indexS + BinaryResources.ReadInt32(16624))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16628), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16632));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(39897),
                                            (object)(indexS + BinaryResources.ReadInt32(16636)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16640), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16644));
                                    PropertyGridBinder.Invoke(ContentViewer, charTable);
                                    InstanceHolder482.Invoke(KraalHolder.Invoke(fixHeader), charTable);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16648);
                                }
                                continue;
                            // Air-sensor table, handled the same way.
                            case 10:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16652);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDLuftSensTable airSensorTable = EbonyArcHolder.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16656));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        CobaltPillarHolder.Invoke(airSensorTable, reader, ref length);
                                        if (InstanceHolder1253.Invoke(airSensorTable).Any()) { Align = (byte)BinaryResources.ReadInt32(16660) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16664));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    LagoonHolder2.Invoke(airSensorTable, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16668));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(39964),
                                                (object)(indexS + BinaryResources.ReadInt32(16672))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16676), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16680));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(40096),
                                            (object)(indexS + BinaryResources.ReadInt32(16684)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16688), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16692));
                                    PropertyGridBinder.Invoke(ContentViewer, airSensorTable);
                                    GlacierHolder.Invoke(Sentinel23.Invoke(fixHeader), airSensorTable);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16696);
                                }
                                continue;
                            // Calibration table, handled the same way.
                            case 1:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16700);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDCalibration calibration = ApexHolder.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16704));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        DuneIsle.Invoke(calibration, reader, ref length);
                                        if (Holder0484.Invoke(calibration).Any()) { Align = (byte)BinaryResources.ReadInt32(16708) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16712));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    GorseHolder.Invoke(calibration, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16716));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(40175),
                                                (object)(indexS + BinaryResources.ReadInt32(16720))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16724), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16728));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(40302),
                                            (object)(indexS + BinaryResources.ReadInt32(16732)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16736), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16740));
                                    PropertyGridBinder.Invoke(ContentViewer, calibration);
                                    DriftHolder.Invoke(Sentinel12.Invoke(fixHeader), calibration);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16744);
                                }
                                continue;
                            // Description table, handled the same way.
                            case 0:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16748);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDDescription description = Holder023.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16752));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        Holder0944.Invoke(description, reader, ref length);
                                        if (Sentinel118.Invoke(description).Any()) { Align = (byte)BinaryResources.ReadInt32(16756) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16760));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    DuneJetty.Invoke(description, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16764));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(40377),
                                                (object)(indexS + BinaryResources.ReadInt32(16768))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16772), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16776));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(40504),
                                            (object)(indexS + BinaryResources.ReadInt32(16780)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16784), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16788));
                                    PropertyGridBinder.Invoke(ContentViewer, description);
                                    DescriptionListAdder.Invoke(MeadowHolder.Invoke(fixHeader), description);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16792);
                                }
                                continue;
                            // Analogue channel 1, handled the same way.
                            case 11:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16796);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDADChannel1 channel1 = StaticHolder083.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16800));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        Holder0213.Invoke(channel1, reader, ref length);
                                        if (ConsoleWriter.Invoke(channel1).Any()) { Align = (byte)BinaryResources.ReadInt32(16804) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16808));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    InstanceHolder683.Invoke(channel1, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16812));
                                    // This is the same byte-to-byte checksum comparison as the
                                    // other tables.
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer))
                                        != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(40579),
                                                (object)(indexS + BinaryResources.ReadInt32(16816))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16820), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16824));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(40704),
                                            (object)(indexS + BinaryResources.ReadInt32(16828)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16832), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16836));
                                    PropertyGridBinder.Invoke(ContentViewer, channel1);
                                    ChunkSplitter.Invoke(InstanceHolder1123.Invoke(fixHeader), channel1);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16840);
                                }
                                continue;
                            // Analogue channel 2, handled the same way.
                            case 12:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16844);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDADChannel2 channel2 = StaticHolder128.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16848));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        JoistHolder.Invoke(channel2, reader, ref length);
                                        if (FlueHolder.Invoke(channel2).Any()) { Align = (byte)BinaryResources.ReadInt32(16852) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16856));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    InstanceHolder543.Invoke(channel2, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16860));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(40777),
                                                (object)(indexS + BinaryResources.ReadInt32(16864))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16868), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16872));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(40902),
                                            (object)(indexS + BinaryResources.ReadInt32(16876)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16880), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16884));
                                    PropertyGridBinder.Invoke(ContentViewer, channel2);
                                    Holder0152.Invoke(Holder1062.Invoke(fixHeader), channel2);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16888);
                                }
                                continue;
                            // Analogue channel 3, handled the same way.
                            case 13:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16892);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDADChannel3 channel3 = Altimeter.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16896));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        InstanceHolder943.Invoke(channel3, reader, ref length);
                                        if (HostelHolder.Invoke(channel3).Any()) { Align = (byte)BinaryResources.ReadInt32(16900) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16904));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    Channel3TableWriter.Invoke(channel3, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16908));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(40975),
                                                (object)(indexS + BinaryResources.ReadInt32(16912))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16916), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16920));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(41100),
                                            (object)(indexS + BinaryResources.ReadInt32(16924)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16928), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16932));
                                    PropertyGridBinder.Invoke(ContentViewer, channel3);
                                    Holder066.Invoke(InstanceHolder823.Invoke(fixHeader), channel3);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16936);
                                }
                                continue;
                            // Analogue channel 4, handled the same way.
                            case 14:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16940);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDADChannel4 channel4 = VineHolder.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16944));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        FjordHolder2.Invoke(channel4, reader, ref length);
                                        if (InstanceHolder47.Invoke(channel4).Any()) { Align = (byte)BinaryResources.ReadInt32(16948) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(16952));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    Holder0072.Invoke(channel4, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(16956));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(41173),
                                                (object)(indexS + BinaryResources.ReadInt32(16960))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(16964), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16968));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(41298),
                                            (object)(indexS + BinaryResources.ReadInt32(16972)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(16976), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16980));
                                    PropertyGridBinder.Invoke(ContentViewer, channel4);
                                    JuniperHolder.Invoke(Holder0033.Invoke(fixHeader), channel4);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(16984);
                                }
                                continue;
                            // Password table, handled the same way.
                            case 6:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(16988);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDPassword password = BluffHolder2.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16992));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        InstanceHolder793.Invoke(password, reader, ref length);
                                        if (RetryCounter.Invoke(password).Any()) { Align = (byte)BinaryResources.ReadInt32(16996) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(17000));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    Culvert.Invoke(password, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(17004));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(41371),
                                                (object)(indexS + BinaryResources.ReadInt32(17008))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(17012), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17016));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(41492),
                                            (object)(indexS + BinaryResources.ReadInt32(17020)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(17024), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17028));
                                    PropertyGridBinder.Invoke(ContentViewer, password);
                                    Holder1293.Invoke(AtollHolder.Invoke(fixHeader), password);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(17032);
                                }
                                continue;
                            // Timeouts table, handled the same way.
                            case 7:
                                PruneStructure(structureList, StaticHolder093.Invoke(dataField));
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(17036);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    TKDTimeouts timeouts = Holder1124.Call();
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(17040));
                                    try
                                    {
                                        uint length = InstanceHolder763.Invoke(dataField);
                                        Holder0943.Invoke(timeouts, reader, ref length);
                                        if (Sentinel99.Invoke(timeouts).Any()) { Align = (byte)BinaryResources.ReadInt32(17044) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    HangarHolder.Invoke(InstanceHolder119.Invoke(reader), Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(17048));
                                    MemoryStream stream = Holder1253.Call();
                                    EndianBinaryWriter writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                    Sentinel9.Invoke(timeouts, writer, EndianProvider.Call());
                                    HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(17052));
                                    if ((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader)))
                                    {
                                        if (InfoBoxUpdated != null)
                                            Holder0893.Invoke(InfoBoxUpdated, Sentinel87.Call(StringResources.ReadString(41561),
                                                (object)(indexS + BinaryResources.ReadInt32(17056))),
                                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(17060), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17064));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder743.Call(StringResources.ReadString(41682),
                                            (object)(indexS + BinaryResources.ReadInt32(17068)), StringResources.ReadString(36514)),
                                            InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(17072), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17076));
                                    PropertyGridBinder.Invoke(ContentViewer, timeouts);
                                    CoralWedgeHolder.Invoke(CacheHolder.Invoke(fixHeader), timeouts);
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(17080);
                                }
                                continue;
                            // Unknown table code. It is not pruned, so a matching entry in
                            // structureList is still reported as missing. Its records are kept as
                            // raw bytes with no checksum check.
                            default:
                                UWIndex = FieldOffsetGetter.Invoke(dataField);
                                indexS = BinaryResources.ReadInt32(17084);
                                while (indexS < FieldCountGetter.Invoke(dataField))
                                {
                                    DefaultClass entry = Sentinel115.Call();
                                    StaticHolder070.Invoke(entry, (byte)StaticHolder093.Invoke(dataField));
                                    // The entry's length is set from the record count, not the
                                    // byte length.
                                    DefaultLengthSetter.Invoke(entry, FieldCountGetter.Invoke(dataField));
                                    long position = StudioHolder.Invoke(InstanceHolder119.Invoke(reader), UWIndex, (SeekOrigin)BinaryResources.ReadInt32(17088));
                                    byte[] buffer = ByteArrayAllocCache.NewByteArray(InstanceHolder763.Invoke(dataField));
                                    // The number of bytes read is not checked. Near the end of the
                                    // file, part of the buffer keeps its initial contents.
                                    int bytesRead = DormerHolder.Invoke(InstanceHolder119.Invoke(reader), buffer, BinaryResources.ReadInt32(17092), InstanceHolder763.Invoke(dataField));
                                    Multiplexer.Invoke(entry, buffer);
                                    // Entries are grouped by field code in fixHeader. Without any
                                    // existing groups, the entry starts a new group of its own.
                                    if (StaticHolder047.Invoke(fixHeader).Any())
                                    {
                                        indexH = BinaryResources.ReadInt32(17096);
                                        // The group count is read again on each pass, so groups
                                        // added inside this loop are visited as well.
                                        while (indexH < ChecksumDisplay.Invoke(StaticHolder047.Invoke(fixHeader)))
                                        {
                                            ObservableCollection<DefaultClass> group = Holder052.Invoke(StaticHolder047.Invoke(fixHeader), indexH);
                                            // Appends the entry to a group that already holds this
                                            // code.
                                            if (group.Any(item => Holder108.Invoke(item) == StaticHolder093.Invoke(dataField)))
                                                StaticHolder038.Invoke(group, entry);
                                            else
                                            {
                                                ObservableCollection<ObservableCollection<DefaultClass>> groups = StaticHolder047.Invoke(fixHeader);
                                                ObservableCollection<DefaultClass> newGroup = DefaultCollectionFactory.Call();
                                                StaticHolder038.Invoke(newGroup, entry);
                                                InstanceHolder8.Invoke(groups, newGroup);
                                            }
                                            indexH += BinaryResources.ReadInt32(17100);
                                        }
                                    }
                                    else
                                    {
                                        ObservableCollection<ObservableCollection<DefaultClass>> groups = StaticHolder047.Invoke(fixHeader);
                                        ObservableCollection<DefaultClass> newGroup = DefaultCollectionFactory.Call();
                                        StaticHolder038.Invoke(newGroup, entry);
                                        InstanceHolder8.Invoke(groups, newGroup);
                                    }
                                    UWIndex += InstanceHolder763.Invoke(dataField);
                                    indexS += BinaryResources.ReadInt32(17104);
                                }
                                // Builds one summary message per unknown table, covering code,
                                // record count and record length, after all its records are read.
                                StringBuilder builder; builder = Sentinel46.Call();
                                StaticHolder124.Invoke(builder, StringResources.ReadString(36533));
                                StaticHolder124.Invoke(builder, Sentinel87.Call(StringResources.ReadString(36594),
                                                                    (object)StaticHolder093.Invoke(dataField)));
                                StaticHolder124.Invoke(builder, Sentinel87.Call(StringResources.ReadString(36609),
                                                                    (object)FieldCountGetter.Invoke(dataField)));
                                StaticHolder124.Invoke(builder, Sentinel87.Call(StringResources.ReadString(36630),
                                                                    (object)InstanceHolder763.Invoke(dataField)));
                                // With no subscriber the summary is built but dropped.
                                if (InfoBoxUpdated == null)
                                    continue;
                                Holder0893.Invoke(InfoBoxUpdated, EmberEstuary.Invoke(builder),
                                    ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(17108), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17112));
                                continue;
                        }
                    }

                    // Reached only for a null descriptor. It reports once and then changes
                    // Factory, so later null descriptors do not report again.
                    if (!Factory)
                    {
                        if (InfoBoxUpdated != null)
                            Holder0893.Invoke(InfoBoxUpdated, StringResources.ReadString(36647),
                                ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(17116), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17120));
                        Factory = (byte)BinaryResources.ReadInt32(17124) != 0;
                    }
                }
            }
            finally
            {
                // Disposes the field enumerator on every exit path, including exceptions from
                // record reads.
                if (fields != null)
                    StaticHolder11.Invoke(fields);
            }
            // Lists the known structures left after pruning, which the file did not contain.
            if (Factory)
            {
                if (InfoBoxUpdated != null)
                    Holder0893.Invoke(InfoBoxUpdated, StringResources.ReadString(36801), ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(17128), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17132));
                // The second filter captures the event field, so a subscriber change during
                // enumeration affects the result. The loop raises InfoBoxUpdated without a null
                // check and relies on this filter to keep it non-null.
                IEnumerator<KeyValuePair<char, string>> remaining = Holder0144.Invoke(structureList
                    .Where(pair => (AzureDomeHolder.Call(ref pair) == BinaryResources.ReadInt32(17296) ? 1 : 0) == BinaryResources.ReadInt32(17300))
                    .Where(pair => (InfoBoxUpdated == null ? 1 : 0) == BinaryResources.ReadInt32(17304)));
                try
                {
                    while (Sequencer.Invoke(remaining))
                    {
                        KeyValuePair<char, string> missingStructure = EnumeratorCurrentGetter.Invoke(remaining);
                        Holder0893.Invoke(InfoBoxUpdated, InstanceHolder623.Call(ref missingStructure),
                            ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(17136), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17140));
                    }
                }
                finally
                {
                    if (remaining != null)
                        StaticHolder11.Invoke(remaining);
                }
            }

            // Moves to the stored start of the checksummed area of the file.
            HangarHolder.Invoke(InstanceHolder119.Invoke(reader), BinaryResources.ReadInt32(17144));
            // Reads every byte up to the file size less a stored constant. The stored checksum
            // byte lies after that span.
            List<byte> checkBytes = ByteBlockReader.Invoke(reader,
                OnyxHolder.Invoke(fixHeader) - BinaryResources.ReadInt32(17148)).ToList();
            int checksum;
            // Adds the bytes in an int. Overflow wraps without throwing under default unchecked
            // arithmetic, and wrapping does not change the low byte used below.
            checksum = checkBytes.Aggregate(BinaryResources.ReadInt32(17152), (sum, value) => sum + value);
            // Moves to the stored file checksum byte near the end of the file.
            HangarHolder.Invoke(InstanceHolder119.Invoke(reader),
                OnyxHolder.Invoke(fixHeader) - BinaryResources.ReadInt32(17156));
            // The stored byte must be the low byte of the negated sum. For example, a sum of
            // 0x1234 needs a stored 0xCC, since 0x34 + 0xCC gives 0x00 in a byte.
            if ((byte)(-checksum & BinaryResources.ReadInt32(17160)) != (byte)Holder0764.Invoke(
                InstanceHolder119.Invoke(reader)))
            {
                // Resets the reader position after a failure so later users of the reader start
                // from a known place.
                HangarHolder.Invoke(InstanceHolder119.Invoke(reader), BinaryResources.ReadInt32(17164));
                if (InfoBoxUpdated != null)
                    Holder0893.Invoke(InfoBoxUpdated, StringResources.ReadString(36858),
                        InfoSourceProvider.Call(), (byte)BinaryResources.ReadInt32(17168), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17172));
            }
            // A nonzero value in either header field is reported with both values. If no record
            // read set Align, the shared header flags are also reset.
            if (ChecksumCalculator.Invoke(fixHeader) != 0 || Looper.Invoke(fixHeader) != 0)
            {
                string Message; Message = InstanceHolder582.Call(StringResources.ReadString(36917),
                    StaticHolder70.Call());
                // The message is built through object arrays of string parts. Index and size come
                // from stored constants, so each index must stay below the array size.
                object objectS = Message; object[] objectC = ObjectArrayFactory.CreateObjectArray(BinaryResources.ReadInt32(17176)); objectC[BinaryResources.ReadInt32(17180)] = objectS;
                objectC[BinaryResources.ReadInt32(17184)] = StringResources.ReadString(37129); objectC[BinaryResources.ReadInt32(17188)] = (object)(byte)BinaryResources.ReadInt32(17192);
                objectC[BinaryResources.ReadInt32(17196)] = StringResources.ReadString(1294); objectC[BinaryResources.ReadInt32(17200)] = (object)(byte)BinaryResources.ReadInt32(17204);
                objectC[BinaryResources.ReadInt32(17208)] = StringResources.ReadString(1294); objectC[BinaryResources.ReadInt32(17212)] = StaticHolder70.Call(); Message = Holder0973.Call(objectC);
                objectS = Message; objectC = ObjectArrayFactory.CreateObjectArray(BinaryResources.ReadInt32(17216)); objectC[BinaryResources.ReadInt32(17220)] = objectS;
                objectC[BinaryResources.ReadInt32(17224)] = StringResources.ReadString(37152); objectC[BinaryResources.ReadInt32(17228)] = (object)ChecksumCalculator.Invoke(fixHeader);
                objectC[BinaryResources.ReadInt32(17232)] = StringResources.ReadString(1294); objectC[BinaryResources.ReadInt32(17236)] = (object)Looper.Invoke(fixHeader);
                objectC[BinaryResources.ReadInt32(17240)] = StringResources.ReadString(1294);
                objectC[BinaryResources.ReadInt32(17244)] = StaticHolder70.Call();
                Message = Holder0973.Call(objectC);
                if (InfoBoxUpdated != null)
                    Holder0893.Invoke(InfoBoxUpdated, Message, ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(17248), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17252));
                // The flag reset is skipped once any record read produced entries.
                if (Align != true)
                    ResetHeaderFlags();
            }
            // Always returns the same stored constant.
            return BinaryResources.ReadInt32(17256) != 0;
        }

        /// <summary>
        /// Reads the fixed header and the field descriptor table in file order. The read order must
        /// match the layout exactly, because each call consumes bytes.
        /// </summary>
        public static void WriteHeader(EndianBinaryReader reader, FixHeaderClass fixHeader)
        {
            // Clears earlier descriptors so reading another file does not add to the old list.
            ListClearer.Invoke(InstanceHolder603.Invoke(fixHeader));
            NotchHolder.Invoke(fixHeader,
                Sentinel123.Invoke(reader));
            StringBuilder structurePart; structurePart = Sentinel46.Call();
            // Builds the structure text from a fixed number of single reads, one per loop pass.
            for (int ind1 = BinaryResources.ReadInt32(17260); ind1 < BinaryResources.ReadInt32(17268); ind1 += BinaryResources.ReadInt32(17264))
            { EmeraldDiscHolder.Invoke(structurePart, FjordKnoll.Call(ChecksumReader.Invoke(reader))); }
            GoldPaneHolder.Invoke(fixHeader, EmberEstuary.Invoke(structurePart));
            WispHolder.Invoke(fixHeader, ChecksumReader.Invoke(reader));
            Holder0924.Invoke(fixHeader, ChecksumReader.Invoke(reader));
            InstanceHolder842.Invoke(fixHeader, ChecksumReader.Invoke(reader));
            Holder056.Invoke(fixHeader, ChecksumReader.Invoke(reader));
            // Reads one descriptor per declared field. A field count of zero leaves the list
            // empty.
            int ind2 = BinaryResources.ReadInt32(17272);
            while (ind2 < InstituteHolder.Invoke(fixHeader))
            {
                //Read the contents for this structure.
                DataFieldClass structbytes; structbytes = InstanceHolder452.Call();
                FieldIdSetter.Invoke(structbytes, (char)ChecksumReader.Invoke(reader));
                // Every known name with a matching code is applied in turn, so with duplicates the
                // last one wins. An unknown code leaves the name unset.
                IEnumerator<KeyValuePair<char, string>> names = Holder0144.Invoke(Holder105.Call().structuresList.Where(pair => AzureDomeHolder.Call(ref pair) ==
                    StaticHolder093.Invoke(structbytes)));
                try
                {
                    while (Sequencer.Invoke(names))
                    {
                        KeyValuePair<char, string> StructNameC = EnumeratorCurrentGetter.Invoke(names);
                        Holder1344.Invoke(structbytes, InstanceHolder623.Call(ref StructNameC));
                    }
                }
                finally
                {
                    if (names != null)
                        StaticHolder11.Invoke(names);
                }
                // Offset, count and length are read in this order. ReadTables uses them as the
                // record layout.
                EbonyPillarHolder.Invoke(structbytes, WordReader.Invoke(reader));
                SummitHolder.Invoke(structbytes, WordReader.Invoke(reader));
                Holder0253.Invoke(structbytes, HarborBeacon.Invoke(reader));
                InstanceHolder1022.Invoke(InstanceHolder603.Invoke(fixHeader), structbytes);
                ind2 += BinaryResources.ReadInt32(17276);
            }
            // The header checksum comes after all descriptors, so the descriptor loop must consume
            // exactly the bytes it declares.
            HeaderChecksumSetter.Invoke(fixHeader, ChecksumReader.Invoke(reader));
        }

        /// <summary>
        /// Resets two flags on a fixed HeaderList entry of the shared header list, not on the
        /// fixHeader passed to ReadTables.
        /// </summary>
        private void ResetHeaderFlags()
        {
            WispHolder.Invoke(BarnHolder.Invoke(QuartersHolder.Call().HeaderList, BinaryResources.ReadInt32(17280)), (byte)BinaryResources.ReadInt32(17284));
            Holder0924.Invoke(BarnHolder.Invoke(QuartersHolder.Call().HeaderList, BinaryResources.ReadInt32(17288)), (byte)BinaryResources.ReadInt32(17292));
        }
    }
}
