/*
 * Validates and loads one header by first parsing its fixed fields and field descriptors from the
 * reader, then walking the descriptor list of a header held by the Root singleton and reading each
 * described block from the same stream. Dictionary entries are imported and checked one by one.
 * Other blocks are stored as raw bytes, grouped by identifier. After that the whole header is
 * summed against its stored check byte, and the version bytes are compared with expected values.
 * All findings go out through one static handler field, which every step reads. Several static
 * predicate delegates are created on first use and reused on later calls.
 */
using System;

namespace App2
{
    /// <summary>
    /// Reads a parameter file header through an EndianBinaryReader, checks each dictionary entry
    /// and the whole-file byte sum, fills the header's collections and a property grid, and reports
    /// results through the static UpdateInfoBox event.
    /// </summary>
    // Open: the info box colours (Red, Green, Orange) and the byte order Little are assumed.
    internal class HeaderFixer {

        /// <summary>
        /// Backing delegate for the UpdateInfoBox event; FixHeader invokes it directly and checks
        /// it for null before most calls.
        /// </summary>
        private static SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler updateInfoBoxHandler;

        /// <summary>
        /// Cached predicate for IsMatchingKey, built on the first FixHeader run that reaches the
        /// summary block and reused afterwards.
        /// </summary>
        private static System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool> keyFilter;

        /// <summary>
        /// Cached predicate for HasNoHandler, created lazily the same way as keyFilter.
        /// </summary>
        private static System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool> noHandlerFilter;

        /// <summary>
        /// Cached AddByte delegate that Aggregate uses for the header byte sum; built once and
        /// shared by every call.
        /// </summary>
        private static System.Func<int, byte, int> byteSum;
        
        /// <summary>
        /// Subscribing and unsubscribing swap the shared delegate without a lock, so handlers added
        /// from several threads are not lost.
        /// </summary>
        public static event SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBox {
            // Combines the new handler with a snapshot, then publishes it only if no other thread
            // changed the field in between; otherwise it retries with the fresh value.
            add {
                SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler current = updateInfoBoxHandler;
                SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler previous;
                do {
                    previous = current;
                    SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler combined = (SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler)(System.Delegate.Combine(previous, value));
                    current = System.Threading.Interlocked.CompareExchange(ref updateInfoBoxHandler, combined, previous);
                } while ((object)current != (object)previous);
            }
            // Mirror of add: removes the handler from a snapshot and retries the compare-and-swap
            // until the field is unchanged by other threads.
            remove {
                SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler current = updateInfoBoxHandler;
                SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler previous;
                do
                {
                    previous = current;
                    SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler combined = (SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler)(System.Delegate.Remove(previous, value));
                    current = System.Threading.Interlocked.CompareExchange(ref updateInfoBoxHandler, combined, previous);
                } while ((object)current != (object)previous);
            }
        }
        
        /// <summary>
        /// Private so that instances come only from GetInstance.
        /// </summary>
        private HeaderFixer() {
        }
        
        /// <summary>
        /// The instance starts as null; GetInstance only constructs a new
        /// one when that is null.
        /// </summary>
        private static HeaderFixer instance = null;

        /// <summary>
        /// Lazily creates the shared instance on first call; later calls return the same object.
        /// </summary>
        public static HeaderFixer GetInstance() {
            if (instance == null) {
                instance = new HeaderFixer();
            }
            return instance;
        }
        
        /// <summary>
        /// Drops one entry for the given identifier from the local structure list, but only when
        /// more matches exist than a limit read from BinaryResources.
        /// </summary>
        private static void RemoveFirstDuplicate(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<char, string>> structures, ushort structureId) {
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<char, string>> matches;
            StructureIdFilter filter = new StructureIdFilter();
            filter.structureId = structureId;
            // Where is deferred, so both Count and First below re-run the filter over the current
            // list.
            matches = System.Linq.Enumerable.Where<System.Collections.Generic.KeyValuePair<char, string>>(structures, new System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool>(filter.MatchesStructureId));
            // Only the first match in list order is removed, and only one per call, however many
            // duplicates exist.
            if (System.Linq.Enumerable.Count<System.Collections.Generic.KeyValuePair<char, string>>(matches) > BinaryResources.ReadInt32(14008)) {
                if (structures.Contains(System.Linq.Enumerable.First<System.Collections.Generic.KeyValuePair<char, string>>(matches))) {
                    structures.Remove(System.Linq.Enumerable.First<System.Collections.Generic.KeyValuePair<char, string>>(matches));
                }
            }
        }
        
        /// <summary>
        /// Parses the header, checks each dictionary entry and the header byte sum, and fills
        /// header.TKD_CAN_DICT_ENTRYList and header.DefaultClassList. The return value is read from
        /// BinaryResources and does not depend on anything found.
        /// </summary>
        public bool FixHeader(SYLELIA.EndianBinaryReader reader, SYLELIA.NW.FixHeaderClass header) {
            // Must run first: it consumes the header bytes from the reader and fills
            // header.HeaderLenght and the version bytes used at the end.
            WriteHeaderFields(reader, header);
            uint offset = (uint)BinaryResources.ReadInt32(14012);
            // Controls whether a missing descriptor is reported inside the loop; after the loop it
            // also decides whether the list of structure names is sent out.
            bool missingReported = (byte)BinaryResources.ReadInt32(14016) != 0;
            // Later consulted to decide whether ResetChecksums runs; any entry with unknown bytes
            // can change it.
            bool hasEntryData = (byte)BinaryResources.ReadInt32(14020) != 0;
            // Never added to a form here; it only receives each imported entry as SelectedObject.
            System.Windows.Forms.PropertyGrid propertyGrid = new System.Windows.Forms.PropertyGrid();
            // ToList makes a local copy, so RemoveFirstDuplicate never alters the singleton's
            // structuresList.
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<char, string>> structures = System.Linq.Enumerable.ToList(SYLELIA.NW.NameOfAllStructuresClass.getInstance().structuresList);
            int entryIndex;
            SYLELIA.NW.TKD_CAN_DICT_ENTRY entry;
            uint length;
            System.IO.MemoryStream stream;
            SYLELIA.EndianBinaryWriter writer;
            int itemIndex;
            SYLELIA.NW.DefaultClass item;
            byte[] buffer;
            int groupIndex;
            System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass> group;
            System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass> newGroup;
            System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass> firstGroup;
            SYLELIA.NW.DefaultClass newItem;
            System.Text.StringBuilder info;
            System.Func<SYLELIA.NW.DefaultClass, bool> matchesField;
            DataFieldContext context;
            System.Collections.Generic.KeyValuePair<char, string> pair;
            System.Collections.Generic.List<byte> bytes;
            int sum;
            string message;
            // Descriptors come from the Root singleton's header list, not from
            // header.DataFieldClassList filled just above, so the two must describe the same data.
            System.Collections.Generic.IEnumerator<SYLELIA.NW.DataFieldClass> fields = SYLELIA.NW.Root.getInstance().HeaderList[BinaryResources.ReadInt32(14024)].DataFieldClassList.GetEnumerator();
            try {
                while (fields.MoveNext()) {
                    // The filter starts empty for each field; it is set to this field's context match
                    // only inside the group loop, and only while it is null.
                    matchesField = null;
                    context = new DataFieldContext();
                    context.dataField = fields.Current;
                    // A null descriptor skips all reading and goes to the missing-field report
                    // below.
                    if ((context.dataField != null))
                    {
                        ushort structureId = context.dataField.Ident;
                        // One identifier, read from BinaryResources, marks dictionary-entry
                        // blocks; every other identifier is treated as raw data and grouped.
                        if ((structureId == BinaryResources.ReadInt32(14028)))
                        {
                            RemoveFirstDuplicate(structures, context.dataField.Ident);
                            // Entries sit back to back from Adr, each Len bytes long, so offset
                            // advances by Len per entry.
                            offset = context.dataField.Adr;
                            entryIndex = BinaryResources.ReadInt32(14032);
                            while ((entryIndex < context.dataField.FieldNum))
                            {
                                entry = new SYLELIA.NW.TKD_CAN_DICT_ENTRY();
                                // Seeks afresh for every entry, so a short or long Import cannot
                                // shift where the next entry starts.
                                reader.BaseStream.Seek(offset, (System.IO.SeekOrigin)BinaryResources.ReadInt32(14036));
                                try
                                {
                                    length = context.dataField.Len;
                                    // Length is passed by reference and reset from Len before each
                                    // import, so whatever Import does to it doesn't carry over.
                                    entry.Import(reader, ref length);
                                    if (System.Linq.Enumerable.Any(entry.GetUnknownBytes()))
                                    {
                                        hasEntryData = (byte)BinaryResources.ReadInt32(14040) != 0;
                                    }
                                }
                                catch (System.IO.EndOfStreamException)
                                {
                                }
                                // Steps the reader back from where Import stopped so the next
                                // ReadByte returns the check byte stored in the file.
                                reader.BaseStream.Position = (reader.BaseStream.Position - BinaryResources.ReadInt32(14044));
                                stream = new System.IO.MemoryStream();
                                // The entry is re-serialised little-endian into memory so its
                                // computed check byte can be read at a known position.
                                writer = new SYLELIA.EndianBinaryWriter(SYLELIA.EndianBitConverter.Little, stream);
                                entry.GetCheckSum(writer, SYLELIA.EndianBitConverter.Little);
                                writer.BaseStream.Position = BinaryResources.ReadInt32(14048);
                                // Compares the recomputed byte with the stored one; a mismatch
                                // gets a red message and a match a green one, and each message
                                // shows the entry index shifted by a resources value.
                                if (((byte)writer.BaseStream.ReadByte() != (byte)reader.BaseStream.ReadByte()))
                                {
                                    if ((updateInfoBoxHandler != null))
                                    {
                                        updateInfoBoxHandler(string.Concat(StringResources.ReadString(36295), (object)(entryIndex + BinaryResources.ReadInt32(14052))), System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(14056), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14060));
                                    }
                                }
                                else
                                {
                                    if ((updateInfoBoxHandler != null))
                                    {
                                        updateInfoBoxHandler(string.Concat(StringResources.ReadString(36431), (object)(entryIndex + BinaryResources.ReadInt32(14064)), StringResources.ReadString(36514)), System.Drawing.Color.Green, (byte)BinaryResources.ReadInt32(14068), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14072));
                                    }
                                }
                                // The entry is added to the list whether or not its check byte
                                // matched.
                                propertyGrid.SelectedObject = entry;
                                header.TKD_CAN_DICT_ENTRYList.Add(entry);
                                offset += context.dataField.Len;
                                entryIndex += BinaryResources.ReadInt32(14076);
                            }
                        }
                        else
                        {
                            // Non-dictionary blocks are read as FieldNum raw records of Len bytes
                            // each, starting at Adr.
                            offset = context.dataField.Adr;
                            itemIndex = BinaryResources.ReadInt32(14080);
                            while ((itemIndex < context.dataField.FieldNum))
                            {
                                newItem = new SYLELIA.NW.DefaultClass();
                                newItem.Ident = context.dataField.Ident;
                                newItem.FieldNum = context.dataField.FieldNum;
                                item = newItem;
                                reader.BaseStream.Seek(offset, (System.IO.SeekOrigin)BinaryResources.ReadInt32(14084));
                                // Each record gets its own buffer, so items never share byte
                                // arrays.
                                buffer = new byte[(int)(context.dataField.Len)];
                                // The count returned by Read is not checked; near the end of the
                                // stream the tail of the buffer stays zero-filled.
                                reader.BaseStream.Read(buffer, BinaryResources.ReadInt32(14088), (int)(context.dataField.Len));
                                item.unidentified = buffer;
                                // With no groups yet, the record starts the first group.
                                if (System.Linq.Enumerable.Any(header.DefaultClassList))
                                {
                                    // DefaultClassList.Count is re-read on every pass, so groups
                                    // added inside this loop are visited too.
                                    groupIndex = BinaryResources.ReadInt32(14092);
                                    while ((groupIndex < header.DefaultClassList.Count))
                                    {
                                        group = header.DefaultClassList[groupIndex];
                                        System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass> currentGroup = group;
                                        if ((matchesField == null))
                                        {
                                            matchesField = new System.Func<SYLELIA.NW.DefaultClass, bool>(context.MatchesField);
                                        }
                                        // Each group holding an item with the same identifier
                                        // receives the record; each group without one causes a new
                                        // single-item group to be appended.
                                        if (System.Linq.Enumerable.Any(currentGroup, matchesField))
                                        {
                                            group.Add(item);
                                        }
                                        else
                                        {
                                            System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass>> groups = header.DefaultClassList;
                                            newGroup = new System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass>();
                                            newGroup.Add(item);
                                            groups.Add(newGroup);
                                        }
                                        groupIndex += BinaryResources.ReadInt32(14096);
                                    }
                                }
                                else
                                {
                                    System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass>> groups = header.DefaultClassList;
                                    firstGroup = new System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass>();
                                    firstGroup.Add(item);
                                    groups.Add(firstGroup);
                                }
                                // Advances to the next record slot by exactly Len bytes, matching
                                // the seek at the top of the loop.
                                offset += context.dataField.Len;
                                itemIndex += BinaryResources.ReadInt32(14100);
                            }
                            // After all records of one descriptor are stored, one red summary with
                            // its identifier, record count and length is sent.
                            info = new System.Text.StringBuilder();
                            info.AppendLine(StringResources.ReadString(36533));
                            // The 16-bit identifier is cast to char, so it prints as a character,
                            // not a number.
                            info.AppendLine(string.Concat(StringResources.ReadString(36594), (object)((char)(context.dataField.Ident))));
                            info.AppendLine(string.Concat(StringResources.ReadString(36609), (object)context.dataField.FieldNum));
                            info.AppendLine(string.Concat(StringResources.ReadString(36630), (object)context.dataField.Len));
                            if ((updateInfoBoxHandler != null))
                            {
                                updateInfoBoxHandler(info.ToString(), System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(14104), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14108));
                            }
                        }
                    }
                    else if (!(missingReported))
                    {
                        // Only reached when the flag is zero. The flag then takes a value from
                        // BinaryResources, and a nonzero value suppresses this message for later
                        // null descriptors.
                        if ((updateInfoBoxHandler != null))
                        {
                            updateInfoBoxHandler(StringResources.ReadString(36647), System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(14112), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14116));
                        }
                        // This same flag also enables the structure-name report after the loop.
                        missingReported = (byte)BinaryResources.ReadInt32(14120) != 0;
                    }
                }
            }
            finally {
                // Disposes the descriptor enumerator even if reading throws.
                if ((fields != null))
                {
                    fields.Dispose();
                }
            }
            // When set, a heading is sent and then each structure name that passes both filters,
            // one message per name.
            if (missingReported)
            {
                if ((updateInfoBoxHandler != null))
                {
                    updateInfoBoxHandler(StringResources.ReadString(36801), System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(14124), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14128));
                }
                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<char, string>> pairs = structures;
                if ((keyFilter == null))
                {
                    keyFilter = new System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool>(IsMatchingKey);
                }
                // Deferred chain over the local copy; entries removed by RemoveFirstDuplicate are
                // already gone.
                System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<char, string>> matchingPairs = System.Linq.Enumerable.Where<System.Collections.Generic.KeyValuePair<char, string>>(pairs, keyFilter);
                if ((noHandlerFilter == null))
                {
                    noHandlerFilter = new System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool>(HasNoHandler);
                }
                // HasNoHandler ignores the entry and tests only whether a handler is attached, so
                // it lets through all names or none.
                System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<char, string>> remaining = System.Linq.Enumerable.Where<System.Collections.Generic.KeyValuePair<char, string>>(matchingPairs, noHandlerFilter).GetEnumerator();
                try {
                    while (remaining.MoveNext()) {
                        pair = remaining.Current;
                        // Called without a null check; reaching here depends on HasNoHandler's
                        // result.
                        updateInfoBoxHandler(pair.Value, System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(14132), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14136));
                    }
                }
                finally {
                    if ((remaining != null))
                    {
                        remaining.Dispose();
                    }
                }
            }
            // Rewinds to a fixed position from BinaryResources before reading the bytes that are
            // summed.
            reader.BaseStream.Position = BinaryResources.ReadInt32(14140);
            // The number of bytes summed is HeaderLenght minus a resources value, so the stored
            // check byte can be left out of the sum.
            bytes = System.Linq.Enumerable.ToList(reader.ReadBytes((header.HeaderLenght - BinaryResources.ReadInt32(14144))));
            System.Collections.Generic.List<byte> byteList = bytes;
            int seed = BinaryResources.ReadInt32(14148);
            if ((byteSum == null))
            {
                byteSum = new System.Func<int, byte, int>(AddByte);
            }
            // Adds every byte to a seed from BinaryResources; for example, a seed of 10 and bytes
            // 3 and 250 give 263.
            sum = System.Linq.Enumerable.Aggregate(byteList, seed, byteSum);
            // Positions the reader on the stored header check byte, counted back from
            // HeaderLenght.
            reader.BaseStream.Position = (header.HeaderLenght - BinaryResources.ReadInt32(14152));
            // The negated sum is masked and truncated to one byte; continuing the example, -263
            // cast to a byte is 249, which must equal the stored byte.
            if (((byte)(-(sum) & BinaryResources.ReadInt32(14156)) != (byte)reader.BaseStream.ReadByte()))
            {
                // On mismatch the reader is moved to a resources-defined position before the
                // orange warning is sent.
                reader.BaseStream.Position = BinaryResources.ReadInt32(14160);
                if ((updateInfoBoxHandler != null))
                {
                    updateInfoBoxHandler(StringResources.ReadString(36858), System.Drawing.Color.Orange, (byte)BinaryResources.ReadInt32(14164), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14168));
                }
            }
            // Any nonzero X, Y or Z byte, or an R byte different from a resources value, triggers
            // the report.
            if (((header.VersionX != 0) 
                        || ((header.VersionY != 0) 
                        || ((header.VersionZ != 0) 
                        || (header.VersionR != BinaryResources.ReadInt32(14172))))))
            {
                // The message is assembled in two passes: first the expected values taken from
                // BinaryResources, then the header's four actual bytes, each list separated by the
                // same string resource.
                message = string.Concat(StringResources.ReadString(36917), System.Environment.NewLine);
                object sumPrefix = message;
                object[] sumParts = new object[BinaryResources.ReadInt32(14176)];
                sumParts[BinaryResources.ReadInt32(14180)] = sumPrefix;
                sumParts[BinaryResources.ReadInt32(14184)] = StringResources.ReadString(37129);
                sumParts[BinaryResources.ReadInt32(14188)] = ((object)((byte)BinaryResources.ReadInt32(14192)));
                sumParts[BinaryResources.ReadInt32(14196)] = StringResources.ReadString(1294);
                sumParts[BinaryResources.ReadInt32(14200)] = ((object)((byte)BinaryResources.ReadInt32(14204)));
                sumParts[BinaryResources.ReadInt32(14208)] = StringResources.ReadString(1294);
                sumParts[BinaryResources.ReadInt32(14212)] = ((object)((byte)BinaryResources.ReadInt32(14216)));
                sumParts[BinaryResources.ReadInt32(14220)] = StringResources.ReadString(1294);
                sumParts[BinaryResources.ReadInt32(14224)] = ((object)((byte)BinaryResources.ReadInt32(14228)));
                sumParts[BinaryResources.ReadInt32(14232)] = System.Environment.NewLine;
                // Array indices and lengths all come from BinaryResources, so every slot must be
                // filled or Concat renders it as empty.
                message = string.Concat(sumParts);
                object crcPrefix = message;
                object[] crcParts = new object[BinaryResources.ReadInt32(14236)];
                crcParts[BinaryResources.ReadInt32(14240)] = crcPrefix;
                crcParts[BinaryResources.ReadInt32(14244)] = StringResources.ReadString(37152);
                crcParts[BinaryResources.ReadInt32(14248)] = ((object)(header.VersionX));
                crcParts[BinaryResources.ReadInt32(14252)] = StringResources.ReadString(1294);
                crcParts[BinaryResources.ReadInt32(14256)] = ((object)(header.VersionY));
                crcParts[BinaryResources.ReadInt32(14260)] = StringResources.ReadString(1294);
                crcParts[BinaryResources.ReadInt32(14264)] = ((object)(header.VersionZ));
                crcParts[BinaryResources.ReadInt32(14268)] = StringResources.ReadString(1294);
                crcParts[BinaryResources.ReadInt32(14272)] = ((object)(header.VersionR));
                crcParts[BinaryResources.ReadInt32(14276)] = System.Environment.NewLine;
                message = string.Concat(crcParts);
                if ((updateInfoBoxHandler != null))
                {
                    updateInfoBoxHandler(message, System.Drawing.Color.Red, (byte)BinaryResources.ReadInt32(14280), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14284));
                }
                // Version bytes are reset only when no imported entry changed hasEntryData.
                if (!(hasEntryData))
                {
                    ResetChecksums();
                }
            }
            // Constant outcome; callers can't tell success from failure by this value.
            return BinaryResources.ReadInt32(14288) != 0;
        }
        
        /// <summary>
        /// Parses the header in file order and must start at the header's first byte. It clears and
        /// refills header.DataFieldClassList and leaves the reader after the check byte.
        /// </summary>
        public static void WriteHeaderFields(SYLELIA.EndianBinaryReader reader, SYLELIA.NW.FixHeaderClass header) {
            header.DataFieldClassList.Clear();
            // The length is read as a signed 16-bit value in the reader's byte order.
            header.HeaderLenght = reader.ReadInt16();
            System.Text.StringBuilder name = new System.Text.StringBuilder();
            int charIndex;
            // Start, limit and step of the name loop all come from BinaryResources; each pass
            // reads one byte as one character.
            for (charIndex = BinaryResources.ReadInt32(14292); (charIndex < BinaryResources.ReadInt32(14300)); charIndex += BinaryResources.ReadInt32(14296))
            {
                // Convert.ToChar maps each byte to the character with the same code, so no text
                // decoding takes place.
                name.Append(System.Convert.ToChar(reader.ReadByte()));
            }
            header.KDF = name.ToString();
            header.VersionX = reader.ReadByte();
            header.VersionY = reader.ReadByte();
            header.VersionZ = reader.ReadByte();
            header.VersionR = reader.ReadByte();
            // This count decides how many descriptors follow; a zero count reads none and goes
            // straight to the trailing reserve bytes.
            header.FieldNum = reader.ReadByte();
            header.Reserve_1 = reader.ReadByte();
            header.Reserve_2 = reader.ReadByte();
            int fieldIndex = BinaryResources.ReadInt32(14304);
            while ((fieldIndex < header.FieldNum))
            {
                System.Collections.Generic.KeyValuePair<char, string> structure;
                FieldKeyContext fieldContext = new FieldKeyContext();
                fieldContext.field = new SYLELIA.NW.DataFieldClass();
                // Each descriptor is 12 bytes: a 16-bit identifier, a 16-bit count, then 32-bit
                // length and 32-bit address.
                fieldContext.field.Ident = reader.ReadUInt16();
                // Every structure with a key equal to the identifier is visited; with duplicates
                // the last one's name wins, and with none Name is left as the constructor sets it.
                System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<char, string>> matches = System.Linq.Enumerable.Where<System.Collections.Generic.KeyValuePair<char, string>>(SYLELIA.NW.NameOfAllStructuresClass.getInstance().structuresList, new System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool>(fieldContext.MatchesKey)).GetEnumerator();
                try {
                    while (matches.MoveNext()) {
                        structure = matches.Current;
                        fieldContext.field.Name = structure.Value;
                    }
                }
                finally {
                    if ((matches != null))
                    {
                        matches.Dispose();
                    }
                }
                fieldContext.field.FieldNum = reader.ReadUInt16();
                fieldContext.field.Len = reader.ReadUInt32();
                fieldContext.field.Adr = reader.ReadUInt32();
                // Descriptors are stored in file order, which FixHeader's descriptor walk relies
                // on.
                header.DataFieldClassList.Add(fieldContext.field);
                fieldIndex += BinaryResources.ReadInt32(14308);
            }
            // Three reserve bytes and the header check byte close the header; the check byte is
            // stored here but compared in FixHeader against a fresh read.
            header.Reserve_3 = reader.ReadByte();
            header.Reserve_4 = reader.ReadByte();
            header.Reserve_5 = reader.ReadByte();
            header.HeaderCheckSum = reader.ReadByte();
        }
        
        /// <summary>
        /// Writes fixed values from BinaryResources into the version bytes of a header in the Root
        /// singleton's list, not the header object passed to FixHeader.
        /// </summary>
        private void ResetChecksums() {
            SYLELIA.NW.Root.getInstance().HeaderList[BinaryResources.ReadInt32(14312)].VersionX = (byte)BinaryResources.ReadInt32(14316);
            SYLELIA.NW.Root.getInstance().HeaderList[BinaryResources.ReadInt32(14320)].VersionY = (byte)BinaryResources.ReadInt32(14324);
            SYLELIA.NW.Root.getInstance().HeaderList[BinaryResources.ReadInt32(14328)].VersionZ = (byte)BinaryResources.ReadInt32(14332);
            SYLELIA.NW.Root.getInstance().HeaderList[BinaryResources.ReadInt32(14336)].VersionR = (byte)BinaryResources.ReadInt32(14340);
        }
        
        /// <summary>
        /// Turns the key comparison into 1 or 0 and compares it with a resources value, so the same
        /// code selects either the equal keys or all the others.
        /// </summary>
        private static bool IsMatchingKey(System.Collections.Generic.KeyValuePair<char, string> entry) {
            return (entry.Key == BinaryResources.ReadInt32(14344) ? 1 : 0) == BinaryResources.ReadInt32(14348);
        }
        
        /// <summary>
        /// Ignores its argument; the result depends only on whether a handler is attached, compared
        /// as 1 or 0 with a resources value.
        /// </summary>
        private static bool HasNoHandler(System.Collections.Generic.KeyValuePair<char, string> entry) {
            return (updateInfoBoxHandler == null ? 1 : 0) == BinaryResources.ReadInt32(14352);
        }
        
        /// <summary>
        /// Int accumulator, so a long header cannot wrap the way a byte sum would; only the low
        /// byte is used later.
        /// </summary>
        private static int AddByte(int sum, byte entry) {
            return sum + entry;
        }
        
        /// <summary>
        /// Carries the identifier into the predicate used by RemoveFirstDuplicate.
        /// </summary>
        private sealed class StructureIdFilter {

            public ushort structureId;

            public StructureIdFilter()
            {
            }

            /// <summary>
            /// The char key is widened to its numeric code before comparison with the 16-bit
            /// identifier.
            /// </summary>
            public bool MatchesStructureId(System.Collections.Generic.KeyValuePair<char, string> entry)
            {
                return entry.Key == this.structureId;
            }
        }

        /// <summary>
        /// Holds one descriptor so that the grouping predicate can compare items against its
        /// identifier.
        /// </summary>
        private sealed class DataFieldContext {

            public SYLELIA.NW.DataFieldClass dataField;

            public DataFieldContext()
            {
            }

            /// <summary>
            /// Reads dataField at call time; each descriptor iteration gets a new context, so
            /// predicates never see another descriptor.
            /// </summary>
            public bool MatchesField(SYLELIA.NW.DefaultClass item)
            {
                return (item.Ident == this.dataField.Ident);
            }
        }
        
        /// <summary>
        /// Carries the descriptor being parsed into the key lookup in WriteHeaderFields.
        /// </summary>
        private sealed class FieldKeyContext {

            public SYLELIA.NW.DataFieldClass field;

            public FieldKeyContext()
            {
            }

            /// <summary>
            /// Matches when the char key's code equals the identifier just read from the stream.
            /// </summary>
            public bool MatchesKey(System.Collections.Generic.KeyValuePair<char, string> entry)
            {
                return entry.Key == this.field.Ident;
            }
        }
    }
}
