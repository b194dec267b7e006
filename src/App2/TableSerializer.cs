/*
 * Parses a binary configuration image in two stages. WriteHeader reads the fixed header and its
 * table directory into a FixHeaderClass. ReadTables then walks a directory list, seeks to each
 * table, imports every record into a typed object, and compares a byte read back from the file
 * with the checksum byte that object computes for itself. Records of recognised table codes go
 * into typed lists on the header, and unrecognised codes are kept as raw byte buffers grouped by
 * code. Afterwards the header bytes are summed and checked, leftover structure names can be
 * reported, and a non-zero version triggers a warning and possibly a reset of version bytes on a
 * Root header. Every count, offset, flag and index comes from BinaryResources.ReadInt32 and every
 * message from StringResources.ReadString, so behaviour follows those tables.
 */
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
    // Open: the info box colours (Red, Green, Orange) and the byte order Little are assumed.
    internal class TableSerializer
    {
        /// <summary>
        /// Static, so one subscription serves every caller of ReadTables. Each raise below is
        /// guarded by a null check, so with no handler attached the whole read runs without
        /// reporting anything. Handlers receive the message text, a colour, a byte and a
        /// CreateEvents.InformationsTyp, and every raise in this class takes the last two from
        /// BinaryResources.
        /// </summary>
        public static event CreateEvents.UpdateInfoBoxEventHandler InfoBoxUpdated;

        /// <summary>
        /// Private, so code outside the class can only get an instance through GetInstance.
        /// </summary>
        private TableSerializer()
        {
        }

        /// <summary>
        /// The shared instance starts as null. A new TableSerializer is built only
        /// when that is null.
        /// </summary>
        private static TableSerializer instance = null;

        /// <summary>
        /// ReadTables and ResetHeaderFlags are instance methods reached through the object returned
        /// here, while WriteHeader, PruneStructure and the event are static and need no instance.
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
        /// above the stored threshold and the list contains it. ReadTables calls this for every
        /// known table it meets. Whatever is left in the list afterwards is the set of expected
        /// structures the file did not contain, which is reported at the end.
        /// </summary>
        private static void PruneStructure(List<KeyValuePair<char, string>> structures, ushort targetCode)
        {
            // Holds a deferred LINQ query rather than a list, so Count() and each First() below
            // scan structures again from the start.
            IEnumerable<KeyValuePair<char, string>> matches;
            //Finds the structure.
            matches = structures.Where(pair => pair.Key == targetCode);
            // Only codes that appear more often than the stored threshold lose an entry. For
            // example, if three pairs share one code, Count() gives 3, and only if 3 exceeds the
            // threshold is one pair removed, leaving two. A code below the threshold stays in the
            // list and can later be reported as missing.
            if (matches.Count() > BinaryResources.ReadInt32(16436))
            {
                // matches.First() is drawn from the list itself, so Contains is met whenever the
                // query yields anything; the check guards the Remove that follows.
                if (structures.Contains(matches.First()))
                {
                    // List.Remove takes out the first pair equal to the one given, and
                    // KeyValuePair equality compares both key and value, so exactly one occurrence
                    // goes per call.
                    bool removed = structures.Remove(matches.First());
                }
            }
        }

        /// <summary>
        /// The return value is read from BinaryResources and does not depend on any checksum
        /// outcome. Results reach the caller only through InfoBoxUpdated and through the lists
        /// filled on fixHeader. The reader must sit at the start of the header and must allow Seek,
        /// because WriteHeader runs first and each table is reached by seeking to its Adr.
        /// </summary>
        public bool ReadTables(EndianBinaryReader reader, FixHeaderClass fixHeader)
        {
            // Fills fixHeader.HeaderLenght, the version bytes and the directory before any table
            // is read; the checksum pass and the version block at the end of this method depend on
            // those fields.
            WriteHeader(reader, fixHeader);

            // File offset of the next record to read. Each branch of the switch overwrites it with
            // the table's Adr before use, so this starting value only matters if no branch runs.
            uint UWIndex; UWIndex = (uint)BinaryResources.ReadInt32(16440);
            // Starts from a stored flag. A null directory entry can change it, and if it is set
            // once the loop ends, the leftover structures are reported.
            bool Factory; Factory = (byte)BinaryResources.ReadInt32(16444) != 0;
            bool Align;
            // Starts from a stored flag and is reassigned whenever a record's import leaves
            // unknown bytes. At the end it decides whether ResetHeaderFlags runs after a non-zero
            // version is seen.
            Align = (byte)BinaryResources.ReadInt32(16448) != 0;
            PropertyGrid ContentViewer;
            // Local grid that receives each imported record as SelectedObject in turn. It is
            // neither returned nor shown by this method.
            ContentViewer = new PropertyGrid();
            // ToList makes a private copy, so PruneStructure removes entries from this copy and
            // the shared list in NameOfAllStructuresClass keeps all its entries.
            List<KeyValuePair<char, string>> structureList = NameOfAllStructuresClass.getInstance().structuresList.ToList();
            int indexS;
            int indexH;
            // Walks the data field list of the Root header found at a stored index, not
            // fixHeader.DataFieldClassList directly. The enumerator is driven by hand so the
            // finally block below can dispose it.
            IEnumerator<DataFieldClass> fields = Root.getInstance().HeaderList[BinaryResources.ReadInt32(16452)].DataFieldClassList.GetEnumerator();
            try
            {
                while (fields.MoveNext())
                {
                    DataFieldClass dataField = fields.Current;
                    // A null entry bypasses the switch and reaches the Factory check at the bottom
                    // of the loop body.
                    if (dataField != null)
                    {
                        char fieldCode = dataField.Ident;
                        // The table code is shifted by a stored offset before dispatch. If Ident
                        // minus that offset is 17, the records become TKDAllgemein objects; a
                        // difference of 0 means Ident equals the offset itself. Any difference
                        // without a case goes to default and is kept as raw bytes.
                        switch (fieldCode - BinaryResources.ReadInt32(16456))
                        {
                            // Each typed case repeats one pattern: prune the expected list, walk
                            // FieldNum records of Len bytes from Adr, import each into a new
                            // object, compare checksum bytes, report, and add the record to its
                            // list on fixHeader. This case fills TKDAllgemeinList.
                            case 17:
                                // Takes this code off the copied expected-structure list, subject
                                // to the threshold in PruneStructure, so it is not reported as
                                // missing at the end.
                                PruneStructure(structureList, dataField.Ident);
                                // The first record of the table sits at the directory entry's Adr;
                                // later records follow at steps of Len.
                                UWIndex = dataField.Adr;
                                // The record counter starts at a stored value and runs while it is
                                // below FieldNum, which WriteHeader read as a record count, not a
                                // byte size.
                                indexS = BinaryResources.ReadInt32(16460);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDAllgemein general = new TKDAllgemein();
                                    // Positions the stream at the current record; the returned
                                    // position is not used afterwards, because Import reads from
                                    // wherever this leaves the stream.
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16464));
                                    try
                                    {
                                        // Len is copied into a local because Import takes it by
                                        // ref. Whatever Import does to the value, dataField.Len
                                        // stays intact for the offset step at the end of the loop.
                                        uint length = dataField.Len;
                                        general.Import(reader, ref length);
                                        // Any leftover bytes the import could not place reassign
                                        // Align from a stored value, and once reassigned Align is
                                        // not restored by later records.
                                        if (general.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16468) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    // A record cut short by the end of the stream reaches this
                                    // line through the empty catch, keeping whatever Import filled
                                    // in, and still gets compared and added. The step back is
                                    // measured from wherever Import stopped, so the byte compared
                                    // below moves with how much Import consumed.
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16472);
                                    // A new MemoryStream per record, so the checksum bytes of one
                                    // record never mix with those of the next.
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    // The record writes its own checksum into the memory stream in
                                    // little-endian order, which must match the byte order of the
                                    // file for the comparison to hold.
                                    general.GetCheckSum(writer, EndianBitConverter.Little);
                                    // Selects, by a stored offset, which byte of the computed
                                    // output is compared. If the memory stream is shorter than
                                    // that offset, ReadByte returns -1, which the byte cast turns
                                    // into 0xFF in the default unchecked context.
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16476);
                                    // Both sides are reduced to one byte, so only the low eight
                                    // bits of each value take part in the comparison.
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        // On a mismatch, a red message carries the record number,
                                        // that is the counter plus a stored offset.
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(39236),
                                                (object)(indexS + BinaryResources.ReadInt32(16480))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16484), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16488));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(39359),
                                            (object)(indexS + BinaryResources.ReadInt32(16492)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16496), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16500));
                                    // Only the last record of the table stays in the grid, because
                                    // each assignment replaces the previous one.
                                    ContentViewer.SelectedObject = general;
                                    // The record is added whether or not its checksum matched, so
                                    // the list always holds FieldNum entries unless an exception
                                    // other than EndOfStreamException escapes.
                                    fixHeader.TKDAllgemeinList.Add(general);
                                    // Records lie back to back. With Adr 0x100, Len 0x20 and
                                    // FieldNum 3, reads start at 0x100, 0x120 and 0x140.
                                    UWIndex += dataField.Len;
                                    // The counter advances by a stored step, which, together with
                                    // the start value, sets how many records are read.
                                    indexS += BinaryResources.ReadInt32(16504);
                                }
                                // Every branch of the switch ends in continue, so the Factory
                                // check below is skipped for all non-null entries.
                                continue;
                            // Same record walk as above, with TKDText objects collected in
                            // TKDTextList; only the message texts and the BinaryResources keys
                            // differ.
                            case 18:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16508);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDText text = new TKDText();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16512));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        // As in the other branches, only the local copy of Len
                                        // goes by ref, so the step to the next TKDText record is
                                        // always the directory's Len.
                                        text.Import(reader, ref length);
                                        if (text.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16516) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    // Moves back by a stored count from where the text import
                                    // ended, to reach the byte compared against the computed
                                    // checksum.
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16520);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    text.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16524);
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(39430),
                                                (object)(indexS + BinaryResources.ReadInt32(16528))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16532), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16536));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(39543),
                                            (object)(indexS + BinaryResources.ReadInt32(16540)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16544), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16548));
                                    ContentViewer.SelectedObject = text;
                                    // Added even when the comparison failed, so a bad checksum is
                                    // only visible through the red message.
                                    fixHeader.TKDTextList.Add(text);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16552);
                                }
                                continue;
                            // System text records, parsed as TKDSysText and kept in
                            // TKDSysTextList.
                            case 24:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16556);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDSysText sysText = new TKDSysText();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16560));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        sysText.Import(reader, ref length);
                                        // An import that leaves unknown bytes here reassigns Align
                                        // too, so the flag reflects every table type, not just
                                        // one.
                                        if (sysText.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16564) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    // The same step back as in the other branches, so the compared
                                    // byte sits at the same distance from the end of each import.
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16568);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    sysText.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16572);
                                    // The computed byte and the file byte are compared; both sides
                                    // pass through a byte cast before the comparison.
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(39604),
                                                (object)(indexS + BinaryResources.ReadInt32(16576))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16580), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16584));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(39717),
                                            (object)(indexS + BinaryResources.ReadInt32(16588)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16592), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16596));
                                    ContentViewer.SelectedObject = sysText;
                                    // Kept in TKDSysTextList in file order, because records are
                                    // visited from Adr upward.
                                    fixHeader.TKDSysTextList.Add(sysText);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16600);
                                }
                                continue;
                            // Records whose code minus the offset equals 2 become TKDChar objects
                            // collected in TKDCharList.
                            case 2:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16604);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDChar charTable = new TKDChar();
                                    // Each record is reached by a fresh Seek, so a short or long
                                    // import of the previous record does not shift where the next
                                    // one starts.
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16608));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        charTable.Import(reader, ref length);
                                        if (charTable.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16612) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16616);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    charTable.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16620);
                                    // A one-byte comparison: two different checksums with the same
                                    // low byte count as a match here.
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(39778),
                                                (object)(indexS + BinaryResources.ReadInt32(16624))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16628), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16632));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(39897),
                                            (object)(indexS + BinaryResources.ReadInt32(16636)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16640), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16644));
                                    ContentViewer.SelectedObject = charTable;
                                    // Appended to TKDCharList after the report, in record order.
                                    fixHeader.TKDCharList.Add(charTable);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16648);
                                }
                                continue;
                            // Code difference 10: records are parsed as TKDLuftSensTable and
                            // stored in TKDLuftSensTableList.
                            case 10:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16652);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDLuftSensTable airSensorTable = new TKDLuftSensTable();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16656));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        // The import gets at most the directory's Len as its
                                        // length argument, through a local copy.
                                        airSensorTable.Import(reader, ref length);
                                        if (airSensorTable.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16660) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    // Steps back from the end of what the import consumed before
                                    // reading the stored checksum byte.
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16664);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    airSensorTable.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16668);
                                    // Mismatch selects the red message, match the green one with
                                    // an extra trailing resource string.
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(39964),
                                                (object)(indexS + BinaryResources.ReadInt32(16672))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16676), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16680));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(40096),
                                            (object)(indexS + BinaryResources.ReadInt32(16684)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16688), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16692));
                                    ContentViewer.SelectedObject = airSensorTable;
                                    fixHeader.TKDLuftSensTableList.Add(airSensorTable);
                                    // Advances to the next record's offset. With Len 0x40, the
                                    // fourth record starts 0xC0 bytes after Adr.
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16696);
                                }
                                continue;
                            // Code difference 1: TKDCalibration records collected in
                            // TKDCalibrationList.
                            case 1:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16700);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDCalibration calibration = new TKDCalibration();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16704));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        calibration.Import(reader, ref length);
                                        // Unknown bytes in a calibration record reassign Align
                                        // like in every other branch.
                                        if (calibration.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16708) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16712);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    // Builds the calibration record's checksum in a fresh memory
                                    // stream for the byte comparison below.
                                    calibration.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16716);
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(40175),
                                                (object)(indexS + BinaryResources.ReadInt32(16720))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16724), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16728));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(40302),
                                            (object)(indexS + BinaryResources.ReadInt32(16732)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16736), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16740));
                                    ContentViewer.SelectedObject = calibration;
                                    // Added unconditionally after reporting, as in every typed
                                    // branch.
                                    fixHeader.TKDCalibrationList.Add(calibration);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16744);
                                }
                                continue;
                            // Code difference 0, so Ident equals the stored offset exactly:
                            // TKDDescription records collected in TKDDescriptionList.
                            case 0:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16748);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDDescription description = new TKDDescription();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16752));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        // An EndOfStreamException from this import is swallowed
                                        // below, and the partly filled description record is still
                                        // used.
                                        description.Import(reader, ref length);
                                        if (description.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16756) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16760);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    description.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16764);
                                    // Record numbers in both messages come from the counter plus a
                                    // stored offset, not from the file.
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(40377),
                                                (object)(indexS + BinaryResources.ReadInt32(16768))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16772), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16776));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(40504),
                                            (object)(indexS + BinaryResources.ReadInt32(16780)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16784), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16788));
                                    ContentViewer.SelectedObject = description;
                                    // Appended to TKDDescriptionList in the order the records lie
                                    // in the file.
                                    fixHeader.TKDDescriptionList.Add(description);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16792);
                                }
                                continue;
                            // Code differences 11 to 14 map to four separate classes and lists,
                            // TKDADChannel1 through TKDADChannel4; this branch handles 11.
                            case 11:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16796);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDADChannel1 channel1 = new TKDADChannel1();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16800));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        // Each channel class brings its own Import, so the record
                                        // layout within Len is decided there.
                                        channel1.Import(reader, ref length);
                                        if (channel1.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16804) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16808);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    channel1.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16812);
                                    // The condition is split over two lines here but compares the
                                    // same two bytes as in the other branches.
                                    if ((byte)writer.BaseStream.ReadByte()
                                        != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(40579),
                                                (object)(indexS + BinaryResources.ReadInt32(16816))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16820), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16824));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(40704),
                                            (object)(indexS + BinaryResources.ReadInt32(16828)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16832), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16836));
                                    ContentViewer.SelectedObject = channel1;
                                    // Records of code 11 go only to TKDADChannel1List.
                                    fixHeader.TKDADChannel1List.Add(channel1);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16840);
                                }
                                continue;
                            // Code difference 12: TKDADChannel2 records in TKDADChannel2List.
                            case 12:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16844);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDADChannel2 channel2 = new TKDADChannel2();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16848));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        channel2.Import(reader, ref length);
                                        if (channel2.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16852) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    // Steps back by a stored count relative to the import's end,
                                    // so the file byte read below lines up with the record's
                                    // checksum position.
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16856);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    channel2.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16860);
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(40777),
                                                (object)(indexS + BinaryResources.ReadInt32(16864))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16868), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16872));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(40902),
                                            (object)(indexS + BinaryResources.ReadInt32(16876)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16880), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16884));
                                    ContentViewer.SelectedObject = channel2;
                                    // Appended to TKDADChannel2List whether the checksum matched
                                    // or not.
                                    fixHeader.TKDADChannel2List.Add(channel2);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16888);
                                }
                                continue;
                            // Code difference 13: TKDADChannel3 records in TKDADChannel3List.
                            case 13:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16892);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDADChannel3 channel3 = new TKDADChannel3();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16896));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        channel3.Import(reader, ref length);
                                        // Reassigns Align if this channel record leaves unparsed
                                        // bytes.
                                        if (channel3.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16900) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16904);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    channel3.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16908);
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(40975),
                                                (object)(indexS + BinaryResources.ReadInt32(16912))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16916), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16920));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(41100),
                                            (object)(indexS + BinaryResources.ReadInt32(16924)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16928), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16932));
                                    ContentViewer.SelectedObject = channel3;
                                    // Appended to TKDADChannel3List in record order.
                                    fixHeader.TKDADChannel3List.Add(channel3);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16936);
                                }
                                continue;
                            // Code difference 14: TKDADChannel4 records in TKDADChannel4List.
                            case 14:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16940);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDADChannel4 channel4 = new TKDADChannel4();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16944));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        channel4.Import(reader, ref length);
                                        if (channel4.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16948) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(16952);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    // The checksum is computed from the object as imported, so a
                                    // record cut short by end of stream is checked with whatever
                                    // fields it has.
                                    channel4.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(16956);
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(41173),
                                                (object)(indexS + BinaryResources.ReadInt32(16960))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(16964), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16968));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(41298),
                                            (object)(indexS + BinaryResources.ReadInt32(16972)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(16976), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(16980));
                                    ContentViewer.SelectedObject = channel4;
                                    // Appended to TKDADChannel4List in record order.
                                    fixHeader.TKDADChannel4List.Add(channel4);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(16984);
                                }
                                continue;
                            // Code difference 6: TKDPassword records collected in TKDPasswordList.
                            case 6:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(16988);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDPassword password = new TKDPassword();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(16992));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        password.Import(reader, ref length);
                                        // Unknown bytes left after this import reassign Align,
                                        // which later gates ResetHeaderFlags.
                                        if (password.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(16996) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(17000);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    password.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(17004);
                                    // Compares the low byte of the computed checksum with the byte
                                    // read from the file.
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(41371),
                                                (object)(indexS + BinaryResources.ReadInt32(17008))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(17012), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17016));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(41492),
                                            (object)(indexS + BinaryResources.ReadInt32(17020)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(17024), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17028));
                                    ContentViewer.SelectedObject = password;
                                    // Appended to TKDPasswordList after reporting.
                                    fixHeader.TKDPasswordList.Add(password);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(17032);
                                }
                                continue;
                            // Code difference 7: TKDTimeouts records collected in TKDTimeoutsList;
                            // this is the last typed branch before default.
                            case 7:
                                PruneStructure(structureList, dataField.Ident);
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(17036);
                                while (indexS < dataField.FieldNum)
                                {
                                    TKDTimeouts timeouts = new TKDTimeouts();
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(17040));
                                    try
                                    {
                                        uint length = dataField.Len;
                                        timeouts.Import(reader, ref length);
                                        // Unknown bytes reassign Align as in the other branches.
                                        if (timeouts.GetUnknownBytes().Any()) { Align = (byte)BinaryResources.ReadInt32(17044) != 0; }
                                    }
                                    catch (EndOfStreamException) { }
                                    reader.BaseStream.Position = reader.BaseStream.Position - BinaryResources.ReadInt32(17048);
                                    MemoryStream stream = new MemoryStream();
                                    EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Little, stream);
                                    timeouts.GetCheckSum(writer, EndianBitConverter.Little);
                                    writer.BaseStream.Position = BinaryResources.ReadInt32(17052);
                                    // The red or green message for this record depends only on
                                    // this one-byte comparison.
                                    if ((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte())
                                    {
                                        if (InfoBoxUpdated != null)
                                            InfoBoxUpdated(string.Concat(StringResources.ReadString(41561),
                                                (object)(indexS + BinaryResources.ReadInt32(17056))),
                                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(17060), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17064));
                                    }
                                    else if (InfoBoxUpdated != null)
                                        InfoBoxUpdated(string.Concat(StringResources.ReadString(41682),
                                            (object)(indexS + BinaryResources.ReadInt32(17068)), StringResources.ReadString(36514)),
                                            System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(17072), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17076));
                                    ContentViewer.SelectedObject = timeouts;
                                    // Appended to TKDTimeoutsList regardless of the checksum
                                    // result.
                                    fixHeader.TKDTimeoutsList.Add(timeouts);
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(17080);
                                }
                                continue;
                            // Codes without a case are kept as raw byte blocks instead of typed
                            // records. PruneStructure is not called here, so an unrecognised code
                            // that also appears in the expected list stays there and can be
                            // reported as missing.
                            default:
                                UWIndex = dataField.Adr;
                                indexS = BinaryResources.ReadInt32(17084);
                                while (indexS < dataField.FieldNum)
                                {
                                    DefaultClass entry = new DefaultClass();
                                    // Ident was read from a single byte in WriteHeader, so casting
                                    // back to byte keeps its value.
                                    entry.Ident = (byte)dataField.Ident;
                                    // The entry's FieldNum is set from the record count, not the
                                    // byte length.
                                    entry.FieldNum = dataField.FieldNum;
                                    // Each raw record is reached by Seek at the current offset,
                                    // the same way as in the typed branches.
                                    long position = reader.BaseStream.Seek(UWIndex, (SeekOrigin)BinaryResources.ReadInt32(17088));
                                    // Sized to the full record length. Stream.Read may return
                                    // fewer bytes near the end of the file, and any unread tail of
                                    // a new byte array stays zero.
                                    byte[] buffer = new byte[dataField.Len];
                                    int bytesRead = reader.BaseStream.Read(buffer, BinaryResources.ReadInt32(17092), dataField.Len);
                                    // The raw bytes are stored as read, with no checksum
                                    // comparison for unrecognised tables.
                                    entry.unidentified = buffer;
                                    // Groups are lists of DefaultClass entries; a first raw record
                                    // ever starts the first group in the else branch.
                                    if (fixHeader.DefaultClassList.Any())
                                    {
                                        indexH = BinaryResources.ReadInt32(17096);
                                        // Count is read again on every pass, so groups appended
                                        // inside this loop are also visited before it ends.
                                        while (indexH < fixHeader.DefaultClassList.Count)
                                        {
                                            ObservableCollection<DefaultClass> group = fixHeader.DefaultClassList[indexH];
                                            // Compares the byte Ident of stored entries with the
                                            // char Ident of the directory entry through numeric
                                            // promotion, so equal codes match.
                                            if (group.Any(item => item.Ident == dataField.Ident))
                                                group.Add(entry);
                                            else
                                            {
                                                // A group without this code gets a new single-entry
                                                // group appended to the outer collection instead.
                                                ObservableCollection<ObservableCollection<DefaultClass>> groups = fixHeader.DefaultClassList;
                                                ObservableCollection<DefaultClass> newGroup = new ObservableCollection<DefaultClass>();
                                                newGroup.Add(entry);
                                                groups.Add(newGroup);
                                            }
                                            indexH += BinaryResources.ReadInt32(17100);
                                        }
                                    }
                                    else
                                    {
                                        // With no groups yet, the entry starts a new group of its
                                        // own.
                                        ObservableCollection<ObservableCollection<DefaultClass>> groups = fixHeader.DefaultClassList;
                                        ObservableCollection<DefaultClass> newGroup = new ObservableCollection<DefaultClass>();
                                        newGroup.Add(entry);
                                        groups.Add(newGroup);
                                    }
                                    // Raw records follow the same layout as typed ones:
                                    // consecutive blocks of Len bytes from Adr.
                                    UWIndex += dataField.Len;
                                    indexS += BinaryResources.ReadInt32(17104);
                                }
                                // After all raw records of the table are stored, one red summary
                                // reports the code, the record count and the record length.
                                StringBuilder builder; builder = new StringBuilder();
                                builder.AppendLine(StringResources.ReadString(36533));
                                builder.AppendLine(string.Concat(StringResources.ReadString(36594),
                                                                    (object)dataField.Ident));
                                builder.AppendLine(string.Concat(StringResources.ReadString(36609),
                                                                    (object)dataField.FieldNum));
                                builder.AppendLine(string.Concat(StringResources.ReadString(36630),
                                                                    (object)dataField.Len));
                                // Without a handler the summary is dropped and the loop moves to
                                // the next directory entry.
                                if (InfoBoxUpdated == null)
                                    continue;
                                InfoBoxUpdated(builder.ToString(),
                                    System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(17108), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17112));
                                // Skips the Factory check, like every other branch.
                                continue;
                        }
                    }

                    // Reached only for null directory entries, since every switch branch
                    // continues. When Factory is false, a red message is sent and Factory is
                    // reassigned from a stored value.
                    if (!Factory)
                    {
                        if (InfoBoxUpdated != null)
                            InfoBoxUpdated(StringResources.ReadString(36647),
                                System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(17116), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17120));
                        // Assigning here affects both later null entries and the missing-structure
                        // report after the loop.
                        Factory = (byte)BinaryResources.ReadInt32(17124) != 0;
                    }
                }
            }
            finally
            {
                // Disposes the hand-driven enumerator even when an exception leaves the loop
                // early.
                if (fields != null)
                    fields.Dispose();
            }
            // When Factory holds after the loop, a red message precedes the list of structures
            // that PruneStructure left behind.
            if (Factory)
            {
                if (InfoBoxUpdated != null)
                    InfoBoxUpdated(StringResources.ReadString(36801), System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(17128), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17132));
                // Both filters are deferred and run during each MoveNext. The first keeps a pair
                // depending on whether its key equals a stored code, compared against a stored
                // flag. The second compares whether a handler is attached with a stored value, so
                // what passes depends on subscription state at that moment.
                IEnumerator<KeyValuePair<char, string>> remaining = structureList
                    .Where(pair => (pair.Key == BinaryResources.ReadInt32(17296) ? 1 : 0) == BinaryResources.ReadInt32(17300))
                    .Where(pair => (InfoBoxUpdated == null ? 1 : 0) == BinaryResources.ReadInt32(17304)).GetEnumerator();
                try
                {
                    while (remaining.MoveNext())
                    {
                        KeyValuePair<char, string> missingStructure = remaining.Current;
                        // Each remaining structure is reported by its name text alone, in red.
                        InfoBoxUpdated(missingStructure.Value,
                            System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(17136), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17140));
                    }
                }
                finally
                {
                    // Disposes the filtered enumerator in every case.
                    if (remaining != null)
                        remaining.Dispose();
                }
            }

            // Header checksum pass: the bytes from a stored start position up to a stored distance
            // before HeaderLenght are summed and compared with a byte stored in the file.
            reader.BaseStream.Position = BinaryResources.ReadInt32(17144);
            // The byte count is HeaderLenght minus a stored value, so it depends on the header
            // length read by WriteHeader.
            List<byte> checkBytes = reader.ReadBytes(fixHeader.HeaderLenght - BinaryResources.ReadInt32(17148)).ToList();
            int checksum;
            // Bytes are added as int starting from a stored seed, so the sum does not wrap at 255;
            // only the final cast trims it.
            checksum = checkBytes.Aggregate(BinaryResources.ReadInt32(17152), (sum, value) => sum + value);
            // The stored check byte is read from a fixed distance before HeaderLenght.
            reader.BaseStream.Position = fixHeader.HeaderLenght - BinaryResources.ReadInt32(17156);
            // The sum is negated, masked and cut to its low byte. If the seed plus the bytes total
            // 0x130, the negated value ends in 0xD0, and that low byte, after the mask, must equal
            // the byte in the file.
            if ((byte)(-checksum & BinaryResources.ReadInt32(17160)) != (byte)reader.BaseStream.ReadByte())
            {
                // The stream is repositioned only on a mismatch, and an orange rather than red
                // message marks this case.
                reader.BaseStream.Position = BinaryResources.ReadInt32(17164);
                if (InfoBoxUpdated != null)
                    InfoBoxUpdated(StringResources.ReadString(36858),
                        System.Drawing.Color.Orange, (byte)BinaryResources.ReadInt32(17168), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17172));
            }
            // Any non-zero VersionX or VersionY triggers the version message and, depending on
            // Align, a reset of the Root header's version bytes.
            if (fixHeader.VersionX != 0 || fixHeader.VersionY != 0)
            {
                // The message begins with a resource text and a line break, and is then extended
                // twice through object arrays.
                string Message; Message = string.Concat(StringResources.ReadString(36917),
                    System.Environment.NewLine);
                // The first extension appends a resource label and two stored byte values, each
                // followed by the separator text from resource 1294; the array size and slot
                // indices come from BinaryResources.
                object objectS = Message; object[] objectC = new object[BinaryResources.ReadInt32(17176)]; objectC[BinaryResources.ReadInt32(17180)] = objectS;
                objectC[BinaryResources.ReadInt32(17184)] = StringResources.ReadString(37129); objectC[BinaryResources.ReadInt32(17188)] = (object)(byte)BinaryResources.ReadInt32(17192);
                objectC[BinaryResources.ReadInt32(17196)] = StringResources.ReadString(1294); objectC[BinaryResources.ReadInt32(17200)] = (object)(byte)BinaryResources.ReadInt32(17204);
                objectC[BinaryResources.ReadInt32(17208)] = StringResources.ReadString(1294); objectC[BinaryResources.ReadInt32(17212)] = System.Environment.NewLine; Message = string.Concat(objectC);
                // The second extension appends another resource label followed by the VersionX and
                // VersionY actually read from the file, using the same separator.
                objectS = Message; objectC = new object[BinaryResources.ReadInt32(17216)]; objectC[BinaryResources.ReadInt32(17220)] = objectS;
                objectC[BinaryResources.ReadInt32(17224)] = StringResources.ReadString(37152); objectC[BinaryResources.ReadInt32(17228)] = (object)fixHeader.VersionX;
                objectC[BinaryResources.ReadInt32(17232)] = StringResources.ReadString(1294); objectC[BinaryResources.ReadInt32(17236)] = (object)fixHeader.VersionY;
                objectC[BinaryResources.ReadInt32(17240)] = StringResources.ReadString(1294);
                objectC[BinaryResources.ReadInt32(17244)] = System.Environment.NewLine;
                // string.Concat on an object array joins the string form of every slot, so the
                // bytes appear as decimal numbers in the text.
                Message = string.Concat(objectC);
                // Sent in red whenever a handler is attached.
                if (InfoBoxUpdated != null)
                    InfoBoxUpdated(Message, System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(17248), (CreateEvents.InformationsTyp)BinaryResources.ReadInt32(17252));
                // Runs only when Align is not true, so whether the version bytes are reset depends
                // on the stored start value and on any unknown bytes found during import.
                if (Align != true)
                    ResetHeaderFlags();
            }
            // Constant outcome from BinaryResources, independent of all checks above.
            return BinaryResources.ReadInt32(17256) != 0;
        }

        /// <summary>
        /// Despite its name, only reads: it parses the header from the current reader position into
        /// fixHeader. The order is an Int16 length, a run of single-byte characters, four single
        /// bytes, one nine-byte directory entry per table, and a final checksum byte.
        /// </summary>
        public static void WriteHeader(EndianBinaryReader reader, FixHeaderClass fixHeader)
        {
            // Cleared first, so calling this again on the same header replaces the directory
            // instead of appending to it.
            fixHeader.DataFieldClassList.Clear();
            // Read as a signed 16-bit value; ReadTables uses it to size and place the header
            // checksum pass.
            fixHeader.HeaderLenght = reader.ReadInt16();
            StringBuilder structurePart; structurePart = new StringBuilder();
            // Each byte becomes one char through Convert.ToChar, which maps 0 to 255 directly to
            // the same code point; the number of characters is set by stored loop bounds.
            for (int ind1 = BinaryResources.ReadInt32(17260); ind1 < BinaryResources.ReadInt32(17268); ind1 += BinaryResources.ReadInt32(17264))
            { structurePart.Append(System.Convert.ToChar(reader.ReadByte())); }
            fixHeader.KDF = structurePart.ToString();
            // Version, table count and reserve follow as four single bytes; FieldNum caps the
            // directory loop below at 255 entries.
            fixHeader.VersionX = reader.ReadByte();
            fixHeader.VersionY = reader.ReadByte();
            fixHeader.FieldNum = reader.ReadByte();
            fixHeader.Reserve_1 = reader.ReadByte();
            int ind2 = BinaryResources.ReadInt32(17272);
            // One directory entry per table. With FieldNum 3, the loop consumes 27 bytes: a code
            // byte, two UInt16 values and a UInt32 per entry.
            while (ind2 < fixHeader.FieldNum)
            {
                //Read the contents for this structure.
                DataFieldClass structbytes; structbytes = new DataFieldClass();
                // The table code is a single byte, so it ranges over 0 to 255, stored as a char.
                structbytes.Ident = (char)reader.ReadByte();
                // Looks the code up in the shared structure list. Each match overwrites Name, so
                // the last match wins, and with no match Name keeps its default.
                IEnumerator<KeyValuePair<char, string>> names = NameOfAllStructuresClass.getInstance().structuresList.Where(pair => pair.Key ==
                    structbytes.Ident).GetEnumerator();
                try
                {
                    while (names.MoveNext())
                    {
                        KeyValuePair<char, string> StructNameC = names.Current;
                        structbytes.Name = StructNameC.Value;
                    }
                }
                finally
                {
                    // Disposes the lookup enumerator even if the loop exits early.
                    if (names != null)
                        names.Dispose();
                }
                // Count, length and offset are read in this order. ReadTables uses them as the
                // record layout.
                structbytes.FieldNum = reader.ReadUInt16();
                // Record length as UInt16, so one record is at most 65535 bytes; ReadTables uses
                // it as the step between records and the size of raw buffers.
                structbytes.Len = reader.ReadUInt16();
                // Absolute offset of the table's first record, as a UInt32.
                structbytes.Adr = reader.ReadUInt32();
                // Added in file order, so the directory lists tables as they appear in the header.
                fixHeader.DataFieldClassList.Add(structbytes);
                ind2 += BinaryResources.ReadInt32(17276);
            }
            // Kept on the header. ReadTables does not use this field; its checksum pass reads the
            // check byte from the stream again.
            fixHeader.HeaderCheckSum = reader.ReadByte();
        }

        /// <summary>
        /// Overwrites VersionX and VersionY of Root header entries chosen by stored indices with
        /// stored byte values. fixHeader itself is not touched, only the shared Root list.
        /// </summary>
        private void ResetHeaderFlags()
        {
            // VersionX and VersionY are written separately, each with its own stored index and
            // value, so they can land on different header entries.
            Root.getInstance().HeaderList[BinaryResources.ReadInt32(17280)].VersionX = (byte)BinaryResources.ReadInt32(17284);
            Root.getInstance().HeaderList[BinaryResources.ReadInt32(17288)].VersionY = (byte)BinaryResources.ReadInt32(17292);
        }
    }
}
