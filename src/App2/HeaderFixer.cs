using System;

namespace App2
{
    /// <summary>
    /// Reads a parameter file header through an EndianBinaryReader, checks each dictionary entry
    /// and the whole-file byte sum, fills the header's collections and a property grid, and reports
    /// results through the static UpdateInfoBox event.
    /// </summary>
    internal class HeaderFixer {

        private static SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler updateInfoBoxHandler;

        private static System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool> keyFilter;

        private static System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool> noHandlerFilter;

        private static System.Func<int, byte, int> byteSum;
        
        public static event SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBox {
            add {
                SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler current = updateInfoBoxHandler;
                SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler previous;
                do {
                    previous = current;
                    SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler combined = (SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler)(System.Delegate.Combine(previous, value));
                    current = System.Threading.Interlocked.CompareExchange(ref updateInfoBoxHandler, combined, previous);
                } while ((object)current != (object)previous);
            }
            remove {
                SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler current = updateInfoBoxHandler;
                SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler previous;
                do
                {
                    previous = current;
                    SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler combined = (SYLELIA.NW.CreateEvents.UpdateInfoBoxEventHandler)(System.Delegate.Remove(previous, value));
                    // Same lock-free retry as in add; Remove returns a new delegate list, or null
                    // when the last handler is gone, and that is published only over the unchanged
                    // snapshot.
                    current = System.Threading.Interlocked.CompareExchange(ref updateInfoBoxHandler, combined, previous);
                } while ((object)current != (object)previous);
            }
        }
        
        private HeaderFixer() {
        }
        
        /// <summary>
        /// The instance comes from HeaderFixerSeed.Target first; GetInstance only constructs a new
        /// one when that is null.
        /// </summary>
        private static HeaderFixer instance = HeaderFixerSeed.Target;

        /// <summary>
        /// The null check and assignment are not synchronized, so two threads calling this at once
        /// on a null instance can each create one.
        /// </summary>
        public static HeaderFixer GetInstance() {
            if (instance == null) {
                instance = new HeaderFixer();
            }
            return instance;
        }
        
        /// <summary>
        /// Removes the first structure whose key matches structureId, but only when the match count
        /// is above the configured threshold. The Where query is lazy, so Count and First each
        /// enumerate the list again before anything is removed.
        /// </summary>
        private static void RemoveFirstDuplicate(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<char, string>> structures, ushort structureId) {
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<char, string>> matches;
            StructureIdFilter filter = new StructureIdFilter();
            filter.structureId = structureId;
            matches = System.Linq.Enumerable.Where<System.Collections.Generic.KeyValuePair<char, string>>(structures, new System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool>(filter.MatchesStructureId));
            if (System.Linq.Enumerable.Count<System.Collections.Generic.KeyValuePair<char, string>>(matches) > BinaryResources.ReadInt32(14008)) {
                if (Holder1292.Invoke(structures, System.Linq.Enumerable.First<System.Collections.Generic.KeyValuePair<char, string>>(matches))) {
                    InstanceHolder38.Invoke(structures, System.Linq.Enumerable.First<System.Collections.Generic.KeyValuePair<char, string>>(matches));
                }
            }
        }
        
        /// <summary>
        /// Order matters: header fields are read first, then each data field is processed at its
        /// own offset, then the reader is repositioned for the file-wide sum. Every seek below
        /// moves the shared reader, so reordering these steps changes which bytes are read.
        /// </summary>
        public bool FixHeader(SYLELIA.EndianBinaryReader reader, SYLELIA.NW.FixHeaderClass header) {
            WriteHeaderFields(reader, header);
            uint offset = (uint)BinaryResources.ReadInt32(14012);
            bool missingReported = (byte)BinaryResources.ReadInt32(14016) != 0;
            bool hasEntryData = (byte)BinaryResources.ReadInt32(14020) != 0;
            System.Windows.Forms.PropertyGrid propertyGrid = PropertyGridFactory.Call();
            // Works on a separate list built from the structures list, so RemoveFirstDuplicate and
            // the later report change only this local list.
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<char, string>> structures = Arpeggio.Call(StructureListProvider.Call().structuresList);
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
            // The enumerator is disposed in the finally block below even when a field throws
            // partway through.
            System.Collections.Generic.IEnumerator<SYLELIA.NW.DataFieldClass> fields = PorchHolder.Invoke(Holder1012.Invoke(InstanceHolder28.Invoke(StaticHolder082.Call().HeaderList, BinaryResources.ReadInt32(14024))));
            try {
                while (Sequencer.Invoke(fields)) {
                    // A shared filter is taken first; it is replaced by this field's context match
                    // only inside the group loop, and only while it is null.
                    matchesField = Holder0632.Filter;
                    // A new context per field, so the MatchesField delegate created later captures
                    // this field and not a later one.
                    context = new DataFieldContext();
                    context.dataField = Holder1254.Invoke(fields);
                    if ((context.dataField != null))
                    {
                        ushort structureId = InstanceHolder843.Invoke(context.dataField);
                        // One structure id marks the dictionary-entry field. Its records are
                        // parsed as dictionary entries and checksum-checked; every other field is
                        // read as raw items and sorted into groups.
                        if ((structureId == BinaryResources.ReadInt32(14028)))
                        {
                            RemoveFirstDuplicate(structures, InstanceHolder843.Invoke(context.dataField));
                            offset = CobaltTileHolder.Invoke(context.dataField);
                            entryIndex = BinaryResources.ReadInt32(14032);
                            while ((entryIndex < Holder0992.Invoke(context.dataField)))
                            {
                                entry = Holder1283.Call();
                                // Each record is read from an absolute seek to its computed
                                // offset, so a short or failed read of one entry does not shift
                                // the start of the next.
                                StudioHolder.Invoke(InstanceHolder119.Invoke(reader), offset, (System.IO.SeekOrigin)BinaryResources.ReadInt32(14036));
                                try
                                {
                                    // Length is passed by ref, so the entry reader can change it;
                                    // the offset step below still uses the field's declared size
                                    // and not this value.
                                    length = Holder0642.Invoke(context.dataField);
                                    InstanceHolder141.Invoke(entry, reader, ref length);
                                    if (System.Linq.Enumerable.Any(CanyonHolder2.Invoke(entry)))
                                    {
                                        // Any entry that carries data sets this flag, which later
                                        // stops ResetChecksums from wiping the stored checksums.
                                        hasEntryData = (byte)BinaryResources.ReadInt32(14040) != 0;
                                    }
                                }
                                catch (System.IO.EndOfStreamException)
                                {
                                }
                                // Moves the reader back by a fixed count from its current position
                                // to the stored checksum byte that is compared below.
                                HangarHolder.Invoke(InstanceHolder119.Invoke(reader), (Holder1072.Invoke(InstanceHolder119.Invoke(reader)) - BinaryResources.ReadInt32(14044)));
                                stream = Holder1253.Call();
                                // The entry is written again into a fresh stream so its checksum
                                // byte can be taken from the re-serialized form and compared with
                                // the byte stored in the file.
                                writer = HeaderFooter.Call(EndianProvider.Call(), stream);
                                Holder101.Invoke(entry, writer, EndianProvider.Call());
                                HangarHolder.Invoke(Sentinel69.Invoke(writer), BinaryResources.ReadInt32(14048));
                                // Only the low byte is compared. A mismatch reports an error with
                                // the entry number, and a match reports an OK note; the entry is
                                // added to the header either way.
                                if (((byte)Holder0764.Invoke(Sentinel69.Invoke(writer)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader))))
                                {
                                    if ((updateInfoBoxHandler != null))
                                    {
                                        // The shown entry number is the loop index plus a fixed
                                        // offset from resources, not the raw zero-based index.
                                        InfoBoxInvoker.Invoke(updateInfoBoxHandler, Sentinel87.Call(StringResources.ReadString(36295), (object)(entryIndex + BinaryResources.ReadInt32(14052))), ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(14056), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14060));
                                    }
                                }
                                else
                                {
                                    if ((updateInfoBoxHandler != null))
                                    {
                                        InfoBoxInvoker.Invoke(updateInfoBoxHandler, InstanceHolder743.Call(StringResources.ReadString(36431), (object)(entryIndex + BinaryResources.ReadInt32(14064)), StringResources.ReadString(36514)), InstanceHolder1363.Call(), (byte)BinaryResources.ReadInt32(14068), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14072));
                                    }
                                }
                                SelectedObjectSetter.Invoke(propertyGrid, entry);
                                Wavetable.Invoke(EntryCollectionAccessor.Invoke(header), entry);
                                // Records are laid end to end: a field at offset 100 with size 8
                                // reads its entries at 100, 108, 116 and so on.
                                offset += Holder0642.Invoke(context.dataField);
                                entryIndex += BinaryResources.ReadInt32(14076);
                            }
                        }
                        else
                        {
                            offset = CobaltTileHolder.Invoke(context.dataField);
                            itemIndex = BinaryResources.ReadInt32(14080);
                            while ((itemIndex < Holder0992.Invoke(context.dataField)))
                            {
                                newItem = Sentinel121.Call();
                                Sentinel114.Invoke(newItem, InstanceHolder843.Invoke(context.dataField));
                                RosterHolder.Invoke(newItem, Holder0992.Invoke(context.dataField));
                                item = newItem;
                                StudioHolder.Invoke(InstanceHolder119.Invoke(reader), offset, (System.IO.SeekOrigin)BinaryResources.ReadInt32(14084));
                                // Each item gets its own buffer of exactly the field's declared
                                // size; no other length check is made here.
                                buffer = ByteArrayAllocCache.NewByteArray((int)(Holder0642.Invoke(context.dataField)));
                                DormerHolder.Invoke(InstanceHolder119.Invoke(reader), buffer, BinaryResources.ReadInt32(14088), (int)(Holder0642.Invoke(context.dataField)));
                                DataSetter.Invoke(item, buffer);
                                // With no groups yet, the item starts the first group. Otherwise
                                // every existing group is checked in turn.
                                if (System.Linq.Enumerable.Any(StaticHolder12.Invoke(header)))
                                {
                                    groupIndex = BinaryResources.ReadInt32(14092);
                                    while ((groupIndex < Holder1022.Invoke(StaticHolder12.Invoke(header))))
                                    {
                                        group = SearchEngine.Invoke(StaticHolder12.Invoke(header), groupIndex);
                                        System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass> currentGroup = group;
                                        // The delegate is cached for this field only; it is
                                        // created from the current context when the field is first
                                        // used.
                                        if ((matchesField == null))
                                        {
                                            matchesField = new System.Func<SYLELIA.NW.DefaultClass, bool>(context.MatchesField);
                                        }
                                        // For each existing group without a match a new
                                        // single-item group is appended; the count in the loop
                                        // condition is read again each pass, so the appended
                                        // groups are visited too.
                                        if (System.Linq.Enumerable.Any(currentGroup, matchesField))
                                        {
                                            Holder1174.Invoke(group, item);
                                        }
                                        else
                                        {
                                            System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass>> groups = StaticHolder12.Invoke(header);
                                            newGroup = Holder0034.Call();
                                            Holder1174.Invoke(newGroup, item);
                                            Holder0804.Invoke(groups, newGroup);
                                        }
                                        groupIndex += BinaryResources.ReadInt32(14096);
                                    }
                                }
                                else
                                {
                                    System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<SYLELIA.NW.DefaultClass>> groups = StaticHolder12.Invoke(header);
                                    firstGroup = Holder0034.Call();
                                    Holder1174.Invoke(firstGroup, item);
                                    Holder0804.Invoke(groups, firstGroup);
                                }
                                offset += Holder0642.Invoke(context.dataField);
                                itemIndex += BinaryResources.ReadInt32(14100);
                            }
                            info = Sentinel46.Call();
                            StaticHolder124.Invoke(info, StringResources.ReadString(36533));
                            // The structure id is shown cast to a char, matching the char keys of
                            // the structures list.
                            StaticHolder124.Invoke(info, Sentinel87.Call(StringResources.ReadString(36594), (object)((char)(InstanceHolder843.Invoke(context.dataField)))));
                            StaticHolder124.Invoke(info, Sentinel87.Call(StringResources.ReadString(36609), (object)Holder0992.Invoke(context.dataField)));
                            StaticHolder124.Invoke(info, Sentinel87.Call(StringResources.ReadString(36630), (object)Holder0642.Invoke(context.dataField)));
                            if ((updateInfoBoxHandler != null))
                            {
                                InfoBoxInvoker.Invoke(updateInfoBoxHandler, EmberEstuary.Invoke(info), ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(14104), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14108));
                            }
                        }
                    }
                    else if (!(missingReported))
                    {
                        if ((updateInfoBoxHandler != null))
                        {
                            InfoBoxInvoker.Invoke(updateInfoBoxHandler, StringResources.ReadString(36647), ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(14112), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14116));
                        }
                        missingReported = (byte)BinaryResources.ReadInt32(14120) != 0;
                    }
                }
            }
            finally {
                if ((fields != null))
                {
                    StaticHolder11.Invoke(fields);
                }
            }
            // When a field was missing, the structures left in the local list that pass both
            // filters are listed one by one after a summary note.
            if (missingReported)
            {
                if ((updateInfoBoxHandler != null))
                {
                    InfoBoxInvoker.Invoke(updateInfoBoxHandler, StringResources.ReadString(36801), ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(14124), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14128));
                }
                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<char, string>> pairs = structures;
                if ((keyFilter == null))
                {
                    keyFilter = new System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool>(IsMatchingKey);
                }
                System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<char, string>> matchingPairs = System.Linq.Enumerable.Where<System.Collections.Generic.KeyValuePair<char, string>>(pairs, keyFilter);
                if ((noHandlerFilter == null))
                {
                    noHandlerFilter = new System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool>(HasNoHandler);
                }
                System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<char, string>> remaining = Holder0144.Invoke(System.Linq.Enumerable.Where<System.Collections.Generic.KeyValuePair<char, string>>(matchingPairs, noHandlerFilter));
                try {
                    while (Sequencer.Invoke(remaining)) {
                        pair = EnumeratorCurrent.Invoke(remaining);
                        // The handler is called without a null check here, so this relies on
                        // HasNoHandler letting items through only under the matching handler
                        // state.
                        InfoBoxInvoker.Invoke(updateInfoBoxHandler, InstanceHolder623.Call(ref pair), ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(14132), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14136));
                    }
                }
                finally {
                    if ((remaining != null))
                    {
                        StaticHolder11.Invoke(remaining);
                    }
                }
            }
            // The file sum starts at a fixed position and covers the header's stated length minus
            // a fixed count, which leaves out the stored checksum byte.
            HangarHolder.Invoke(InstanceHolder119.Invoke(reader), BinaryResources.ReadInt32(14140));
            bytes = System.Linq.Enumerable.ToList(ByteReader.Invoke(reader, (Holder039.Invoke(header) - BinaryResources.ReadInt32(14144))));
            System.Collections.Generic.List<byte> byteList = bytes;
            int seed = BinaryResources.ReadInt32(14148);
            if ((byteSum == null))
            {
                byteSum = new System.Func<int, byte, int>(AddByte);
            }
            // Adds bytes as int with no masking, so the sum can exceed 255; only its low byte
            // matters in the compare below.
            sum = System.Linq.Enumerable.Aggregate(byteList, seed, byteSum);
            HangarHolder.Invoke(InstanceHolder119.Invoke(reader), (Holder039.Invoke(header) - BinaryResources.ReadInt32(14152)));
            // The two's-complement negation of the sum, masked to a byte, must equal the stored
            // byte. For example, bytes adding to 0x1F3 give -0x1F3 masked to 0x0D, so the file and
            // that byte together sum to a multiple of 256.
            if (((byte)(-(sum) & BinaryResources.ReadInt32(14156)) != (byte)Holder0764.Invoke(InstanceHolder119.Invoke(reader))))
            {
                HangarHolder.Invoke(InstanceHolder119.Invoke(reader), BinaryResources.ReadInt32(14160));
                if ((updateInfoBoxHandler != null))
                {
                    InfoBoxInvoker.Invoke(updateInfoBoxHandler, StringResources.ReadString(36858), AlternateSourceProvider.Call(), (byte)BinaryResources.ReadInt32(14164), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14168));
                }
            }
            // Any nonzero checksum field, or the last one differing from its expected value,
            // produces a report that lists the expected values next to the stored ones.
            if (((PortScanner.Invoke(header) != 0) 
                        || ((TimeoutSetting.Invoke(header) != 0) 
                        || ((Holder0303.Invoke(header) != 0) 
                        || (InstanceHolder583.Invoke(header) != BinaryResources.ReadInt32(14172))))))
            {
                message = InstanceHolder582.Call(StringResources.ReadString(36917), StaticHolder70.Call());
                object sumPrefix = message;
                object[] sumParts = ObjectArrayFactory.CreateObjectArray(BinaryResources.ReadInt32(14176));
                sumParts[BinaryResources.ReadInt32(14180)] = sumPrefix;
                sumParts[BinaryResources.ReadInt32(14184)] = StringResources.ReadString(37129);
                sumParts[BinaryResources.ReadInt32(14188)] = ((object)((byte)BinaryResources.ReadInt32(14192)));
                sumParts[BinaryResources.ReadInt32(14196)] = StringResources.ReadString(1294);
                sumParts[BinaryResources.ReadInt32(14200)] = ((object)((byte)BinaryResources.ReadInt32(14204)));
                sumParts[BinaryResources.ReadInt32(14208)] = StringResources.ReadString(1294);
                sumParts[BinaryResources.ReadInt32(14212)] = ((object)((byte)BinaryResources.ReadInt32(14216)));
                sumParts[BinaryResources.ReadInt32(14220)] = StringResources.ReadString(1294);
                sumParts[BinaryResources.ReadInt32(14224)] = ((object)((byte)BinaryResources.ReadInt32(14228)));
                sumParts[BinaryResources.ReadInt32(14232)] = StaticHolder70.Call();
                message = Holder0973.Call(sumParts);
                object crcPrefix = message;
                object[] crcParts = ObjectArrayFactory.CreateObjectArray(BinaryResources.ReadInt32(14236));
                crcParts[BinaryResources.ReadInt32(14240)] = crcPrefix;
                crcParts[BinaryResources.ReadInt32(14244)] = StringResources.ReadString(37152);
                crcParts[BinaryResources.ReadInt32(14248)] = ((object)(PortScanner.Invoke(header)));
                crcParts[BinaryResources.ReadInt32(14252)] = StringResources.ReadString(1294);
                crcParts[BinaryResources.ReadInt32(14256)] = ((object)(TimeoutSetting.Invoke(header)));
                crcParts[BinaryResources.ReadInt32(14260)] = StringResources.ReadString(1294);
                crcParts[BinaryResources.ReadInt32(14264)] = ((object)(Holder0303.Invoke(header)));
                crcParts[BinaryResources.ReadInt32(14268)] = StringResources.ReadString(1294);
                crcParts[BinaryResources.ReadInt32(14272)] = ((object)(InstanceHolder583.Invoke(header)));
                crcParts[BinaryResources.ReadInt32(14276)] = StaticHolder70.Call();
                message = Holder0973.Call(crcParts);
                if ((updateInfoBoxHandler != null))
                {
                    InfoBoxInvoker.Invoke(updateInfoBoxHandler, message, ErrorSourceProvider.Call(), (byte)BinaryResources.ReadInt32(14280), (SYLELIA.NW.CreateEvents.InformationsTyp)BinaryResources.ReadInt32(14284));
                }
                // Only when no entry carried data are the stored checksum values reset.
                if (!(hasEntryData))
                {
                    ResetChecksums();
                }
            }
            // The return value is a fixed resource value, whatever errors were reported above.
            return BinaryResources.ReadInt32(14288) != 0;
        }
        
        /// <summary>
        /// Reads header fields in file order: a fixed-count name built one character at a time, the
        /// checksum bytes, the described fields, then trailing checksum bytes. The field list is
        /// cleared first, so repeated reads do not pile up fields.
        /// </summary>
        public static void WriteHeaderFields(SYLELIA.EndianBinaryReader reader, SYLELIA.NW.FixHeaderClass header) {
            StaticHolder063.Invoke(Holder1012.Invoke(header));
            Holder011.Invoke(header, Sentinel123.Invoke(reader));
            System.Text.StringBuilder name = Sentinel46.Call();
            int charIndex;
            for (charIndex = BinaryResources.ReadInt32(14292); (charIndex < BinaryResources.ReadInt32(14300)); charIndex += BinaryResources.ReadInt32(14296))
            {
                EmeraldDiscHolder.Invoke(name, FjordKnoll.Call(ChecksumReader.Invoke(reader)));
            }
            StaticHolder036.Invoke(header, EmberEstuary.Invoke(name));
            InstanceHolder732.Invoke(header, ChecksumReader.Invoke(reader));
            Holder009.Invoke(header, ChecksumReader.Invoke(reader));
            ReadCommand.Invoke(header, ChecksumReader.Invoke(reader));
            Holder1324.Invoke(header, ChecksumReader.Invoke(reader));
            HarborDelta.Invoke(header, ChecksumReader.Invoke(reader));
            Holder0202.Invoke(header, ChecksumReader.Invoke(reader));
            SelectionTracker.Invoke(header, ChecksumReader.Invoke(reader));
            int fieldIndex = BinaryResources.ReadInt32(14304);
            while ((fieldIndex < BronzeSpireHolder.Invoke(header)))
            {
                System.Collections.Generic.KeyValuePair<char, string> structure;
                FieldKeyContext fieldContext = new FieldKeyContext();
                fieldContext.field = InstanceHolder682.Call();
                InstanceHolder1092.Invoke(fieldContext.field, UInt16Reader.Invoke(reader));
                // Every structure with a matching key adds its name to the field, so duplicate
                // keys add more than one.
                System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<char, string>> matches = Holder0144.Invoke(System.Linq.Enumerable.Where<System.Collections.Generic.KeyValuePair<char, string>>(StructureListProvider.Call().structuresList, new System.Func<System.Collections.Generic.KeyValuePair<char, string>, bool>(fieldContext.MatchesKey)));
                try {
                    while (Sequencer.Invoke(matches)) {
                        structure = EnumeratorCurrent.Invoke(matches);
                        Sentinel131.Invoke(fieldContext.field, InstanceHolder623.Call(ref structure));
                    }
                }
                finally {
                    if ((matches != null))
                    {
                        StaticHolder11.Invoke(matches);
                    }
                }
                // The read order within each field record must match the file layout exactly: id,
                // then the two UInt16 values, then the two further values.
                CrimsonCubeHolder.Invoke(fieldContext.field, UInt16Reader.Invoke(reader));
                StaticHolder42.Invoke(fieldContext.field, HarborBeacon.Invoke(reader));
                InstanceHolder134.Invoke(fieldContext.field, HarborBeacon.Invoke(reader));
                Holder0143.Invoke(Holder1012.Invoke(header), fieldContext.field);
                fieldIndex += BinaryResources.ReadInt32(14308);
            }
            Holder0453.Invoke(header, ChecksumReader.Invoke(reader));
            Holder0024.Invoke(header, ChecksumReader.Invoke(reader));
            InstanceHolder04.Invoke(header, ChecksumReader.Invoke(reader));
            StaticHolder033.Invoke(header, ChecksumReader.Invoke(reader));
        }
        
        /// <summary>
        /// Writes fixed byte values into the checksum properties of one entry in the shared
        /// HeaderList, not into the header passed to FixHeader.
        /// </summary>
        private void ResetChecksums() {
            InstanceHolder732.Invoke(InstanceHolder28.Invoke(StaticHolder082.Call().HeaderList, BinaryResources.ReadInt32(14312)), (byte)BinaryResources.ReadInt32(14316));
            Holder009.Invoke(InstanceHolder28.Invoke(StaticHolder082.Call().HeaderList, BinaryResources.ReadInt32(14320)), (byte)BinaryResources.ReadInt32(14324));
            ReadCommand.Invoke(InstanceHolder28.Invoke(StaticHolder082.Call().HeaderList, BinaryResources.ReadInt32(14328)), (byte)BinaryResources.ReadInt32(14332));
            Holder1324.Invoke(InstanceHolder28.Invoke(StaticHolder082.Call().HeaderList, BinaryResources.ReadInt32(14336)), (byte)BinaryResources.ReadInt32(14340));
        }
        
        private static bool IsMatchingKey(System.Collections.Generic.KeyValuePair<char, string> entry) {
            // A bool compared as 0/1 against a resource value; which case passes depends on that
            // value.
            return (AzureDomeHolder.Call(ref entry) == BinaryResources.ReadInt32(14344) ? 1 : 0) == BinaryResources.ReadInt32(14348);
        }
        
        private static bool HasNoHandler(System.Collections.Generic.KeyValuePair<char, string> entry) {
            return (updateInfoBoxHandler == null ? 1 : 0) == BinaryResources.ReadInt32(14352);
        }
        
        private static int AddByte(int sum, byte entry) {
            // Plain int addition with no overflow check, used as the Aggregate step for the file
            // sum.
            return sum + entry;
        }
        
        private sealed class StructureIdFilter {

            public ushort structureId;

            public StructureIdFilter()
            {
            }

            public bool MatchesStructureId(System.Collections.Generic.KeyValuePair<char, string> entry)
            {
                return AzureDomeHolder.Call(ref entry) == this.structureId;
            }
        }

        private sealed class DataFieldContext {

            public SYLELIA.NW.DataFieldClass dataField;

            public DataFieldContext()
            {
            }

            public bool MatchesField(SYLELIA.NW.DefaultClass item)
            {
                return (DefaultIdReader.Invoke(item) == InstanceHolder843.Invoke(this.dataField));
            }
        }
        
        private sealed class FieldKeyContext {

            public SYLELIA.NW.DataFieldClass field;

            public FieldKeyContext()
            {
            }

            public bool MatchesKey(System.Collections.Generic.KeyValuePair<char, string> entry)
            {
                return AzureDomeHolder.Call(ref entry) == InstanceHolder843.Invoke(this.field);
            }
        }
    }
}
