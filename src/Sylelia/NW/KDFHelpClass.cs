/*
 * Works on parsed configuration headers. GetKDFLength reads a big-endian header from raw bytes and
 * works out where its field-number-0 data fields end. ImportUnknownDataToKDF copies each
 * dictionary entry's unknown bytes and the default tables from one header into another. Neither
 * method keeps state between calls.
 */
using System;
using SYLELIA.BASIS;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace SYLELIA.NW
{
    public class KDFHelpClass
    {
        public KDFHelpClass() { }

        public static bool GetKDFLength(byte[] _headerData, out uint _kdfLength)
        {
            _kdfLength = 0x00;
            try
            {
                // The stream is writable only when the first byte is nonzero; an empty or null
                // array throws here and the method returns false.
                MemoryStream s = new MemoryStream(_headerData, _headerData[0]!=0);
                EndianBinaryReader _ebr = new EndianBinaryReader(EndianBitConverter.Big, s);
                FixHeaderClass _header = new FixHeaderClass();
                App2.HeaderFixer.WriteHeaderFields(_ebr, _header);
                
                SortedList<uint, DataFieldClass> _kdfSortedList = new SortedList<uint, DataFieldClass>();
                
                if (_header.DataFieldClassList.Count > 0)
                {
                    var _kdfList = _header.DataFieldClassList.Where(val => (val.FieldNum == 0));
                    foreach (DataFieldClass _kdfEntry in _kdfList)
                    {
                        // Fields are keyed by Adr, so two FieldNum-0 fields with the same address
                        // throw and the method returns false.
                        _kdfSortedList.Add(_kdfEntry.Adr, _kdfEntry);
                    }
                }
                
                if (_kdfSortedList.Count > 0)
                {
                    // Uses the field with the highest Adr: end = Adr + ((Ident & 0x0F) + 1) * Len,
                    // e.g. Adr 0x100, Ident 3, Len 0x20 gives 0x100 + 4 * 0x20 = 0x180.
                    _kdfLength = Convert.ToUInt32(_kdfSortedList.Keys.ElementAt(_kdfSortedList.Count - 1)) + (Convert.ToUInt32(_kdfSortedList.Values.ElementAt(_kdfSortedList.Count - 1).Ident & 0x0F) + 1) * Convert.ToUInt32(_kdfSortedList.Values.ElementAt(_kdfSortedList.Count - 1).Len);
                }
                // Also true when no FieldNum-0 field exists, with the length left at 0.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// This operation imports the unknown data from first createt file to created files
        /// </summary>
        /// <param name="sourceFixHeaderClass"></param>
        /// <param name="destFixHeaderClass"></param>
        public static void ImportUnknownDataToKDF(FixHeaderClass sourceFixHeaderClass, FixHeaderClass destFixHeaderClass)
        {
            // import knoty
            for (int tkdCounter = 0; tkdCounter < sourceFixHeaderClass.TKD_CAN_DICT_ENTRYList.Count; tkdCounter++)
            {
                // Source entries past the destination's count are skipped; extra destination
                // entries keep their bytes.
                if (destFixHeaderClass.TKD_CAN_DICT_ENTRYList.Count > tkdCounter)
                {
                    destFixHeaderClass.TKD_CAN_DICT_ENTRYList[tkdCounter].unknownBytes = sourceFixHeaderClass.TKD_CAN_DICT_ENTRYList[tkdCounter].unknownBytes.ToList();
                }
            }

            // import defaultL0List
            if (sourceFixHeaderClass.DefaultClassList.Any())
            {
                // Only runs when the source has a table, so an empty source leaves the
                // destination's tables as they are.
                destFixHeaderClass.DefaultClassList.Clear();
                for (int i = 0; i < sourceFixHeaderClass.DefaultClassList.Count(); i++)
                {
                    // Each table gets a new collection, but it holds the same DefaultClass objects
                    // as the source.
                    destFixHeaderClass.DefaultClassList.Add(new ObservableCollection<DefaultClass>(sourceFixHeaderClass.DefaultClassList[i].ToList()));
                }
            }
        }
    }
}
