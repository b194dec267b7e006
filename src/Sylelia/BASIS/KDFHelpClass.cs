/*
 * Copies the raw unknownBytes lists and the jFpeStructureList from one FixHeaderClass into
 * another, so that data read from a source header can be carried into a destination header. Each
 * header list is handled by the same index-matched loop, and the destination keeps its own list
 * shape throughout. IsValidDataFieldForImport is a separate filter over a single DataFieldClass,
 * and ImportUnknownDataToKDF does not call it.
 */
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.ObjectModel;
using System.Xaml;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SYLELIA.PROG;
using System.Xml.Serialization;

namespace SYLELIA.BASIS
{
    /// <summary>
    /// Only static members do work here, so callers use the methods through the class name and the
    /// instance has no state.
    /// </summary>
    public class KDFHelpClass
    {
        public KDFHelpClass()
        {

        }

        /// <summary>
        /// Neither header object nor any list it holds may be null, because nothing is checked
        /// before it is read. The destination headers are never added or removed: only their
        /// unknownBytes are replaced, and jFpeStructureList is rebuilt.
        /// </summary>
        public static void ImportUnknownDataToKDF(FixHeaderClass sourceFixHeaderClass, FixHeaderClass destFixHeaderClass)
        {
            // Each header list is paired by index. For example, with 3 source zone headers and 2
            // destination ones, indices 0 and 1 are copied and source index 2 is skipped.
            // Destination headers past the source count keep their own bytes.
            for (int i = 0; i < sourceFixHeaderClass.aZoneHeaderList.Count; i++)
            {
                // This guard is what stops an index past the end of a shorter destination list
                // from throwing.
                if (destFixHeaderClass.aZoneHeaderList.Count > i)
                {
                    // ToList builds a new list, so the destination header gets its own list object
                    // rather than sharing the source's.
                    destFixHeaderClass.aZoneHeaderList[i].unknownBytes = sourceFixHeaderClass.aZoneHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.bRADHeaderList.Count; i++)
            {
                if (destFixHeaderClass.bRADHeaderList.Count > i)
                {
                    destFixHeaderClass.bRADHeaderList[i].unknownBytes = sourceFixHeaderClass.bRADHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.cFGHeaderList.Count; i++)
            {
                if (destFixHeaderClass.cFGHeaderList.Count > i)
                {
                    destFixHeaderClass.cFGHeaderList[i].unknownBytes = sourceFixHeaderClass.cFGHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.dCryptoHeaderList.Count; i++)
            {
                if (destFixHeaderClass.dCryptoHeaderList.Count > i)
                {
                    destFixHeaderClass.dCryptoHeaderList[i].unknownBytes = sourceFixHeaderClass.dCryptoHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.eCardSchemeHeaderList.Count; i++)
            {
                if (destFixHeaderClass.eCardSchemeHeaderList.Count > i)
                {
                    destFixHeaderClass.eCardSchemeHeaderList[i].unknownBytes = sourceFixHeaderClass.eCardSchemeHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.fRATHeaderList.Count; i++)
            {
                if (destFixHeaderClass.fRATHeaderList.Count > i)
                {
                    destFixHeaderClass.fRATHeaderList[i].unknownBytes = sourceFixHeaderClass.fRATHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.gPTHeaderList.Count; i++)
            {
                if (destFixHeaderClass.gPTHeaderList.Count > i)
                {
                    destFixHeaderClass.gPTHeaderList[i].unknownBytes = sourceFixHeaderClass.gPTHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.hHeaderList.Count; i++)
            {
                if (destFixHeaderClass.hHeaderList.Count > i)
                {
                    destFixHeaderClass.hHeaderList[i].unknownBytes = sourceFixHeaderClass.hHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.iHeaderList.Count; i++)
            {
                if (destFixHeaderClass.iHeaderList.Count > i)
                {
                    destFixHeaderClass.iHeaderList[i].unknownBytes = sourceFixHeaderClass.iHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.kHeaderList.Count; i++)
            {
                if (destFixHeaderClass.kHeaderList.Count > i)
                {
                    destFixHeaderClass.kHeaderList[i].unknownBytes = sourceFixHeaderClass.kHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.lHeaderList.Count; i++)
            {
                if (destFixHeaderClass.lHeaderList.Count > i)
                {
                    destFixHeaderClass.lHeaderList[i].unknownBytes = sourceFixHeaderClass.lHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.mHeaderList.Count; i++)
            {
                if (destFixHeaderClass.mHeaderList.Count > i)
                {
                    destFixHeaderClass.mHeaderList[i].unknownBytes = sourceFixHeaderClass.mHeaderList[i].unknownBytes.ToList();
                }
            }

            for (int i = 0; i < sourceFixHeaderClass.nHeaderList.Count; i++)
            {
                if (destFixHeaderClass.nHeaderList.Count > i)
                {
                    destFixHeaderClass.nHeaderList[i].unknownBytes = sourceFixHeaderClass.nHeaderList[i].unknownBytes.ToList();
                }
            }

            // When the source has no FPE entries, the destination's existing entries are left
            // untouched rather than cleared.
            if (sourceFixHeaderClass.jFpeStructureList.Any())
            {
                // Clearing first makes the destination end with exactly the source's entry count,
                // in the source's order, instead of appending to what was there.
                destFixHeaderClass.jFpeStructureList.Clear();

                for (int i = 0; i < sourceFixHeaderClass.jFpeStructureList.Count; i++)
                {
                    // Each inner collection is rebuilt from a ToList snapshot, so the destination
                    // holds new ObservableCollection objects. Adding to or removing from one
                    // side's collection does not change the other side's.
                    destFixHeaderClass.jFpeStructureList.Add(new ObservableCollection<DefaultClass>(sourceFixHeaderClass.jFpeStructureList[i].ToList()));
                }
            }
        }

        private static bool IsValidDataFieldForImport(DataFieldClass dataFieldClass)
        {
            // The result is true only when KeyType is nonzero and VariableData equals the
            // character code of 'A' or 'B'. For example, KeyType 1 with VariableData 66 passes,
            // while KeyType 0 fails whatever VariableData holds.
            return (dataFieldClass.KeyType != 0) && (dataFieldClass.VariableData == (int)'A' || dataFieldClass.VariableData == (int)'B');
        }
    }
}
