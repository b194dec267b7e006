/*
 * Checks that MergeConstantsInto moves the data fields that the new set lacks from the unit into
 * that set, along with their default records, and leaves the fields the set already has as they
 * are.
 */
using System.Collections.ObjectModel;
using Xunit;

namespace OneU3Prog.Tests
{
    public class WriteKdfMergeTests
    {
        private static SYLELIA.NW.DataFieldClass Field(ushort ident, string name, uint len)
        {
            return new SYLELIA.NW.DataFieldClass { Ident = ident, Name = name, Len = len };
        }

        [Fact]
        public void UnitFieldsTheNewSetLacksAreKeptWithTheirRecords()
        {
            var unit = new SYLELIA.NW.FixHeaderClass();
            unit.DataFieldClassList.Add(Field(7, "Konstanten", 4));
            unit.DataFieldClassList.Add(Field(8, "Tabelle", 2));
            unit.DefaultClassList.Add(new ObservableCollection<SYLELIA.NW.DefaultClass> { new SYLELIA.NW.DefaultClass { Ident = 7 } });
            unit.DefaultClassList.Add(new ObservableCollection<SYLELIA.NW.DefaultClass> { new SYLELIA.NW.DefaultClass { Ident = 8 } });

            var newSet = new SYLELIA.NW.FixHeaderClass();
            newSet.DataFieldClassList.Add(Field(8, "Tabelle", 2));

            unit.MergeConstantsInto(newSet);

            // The new set's own field stays first, and Konstanten, ident 7, is added after it.
            Assert.Equal(new[] { "Tabelle", "Konstanten" }, new[] { newSet.DataFieldClassList[0].Name, newSet.DataFieldClassList[1].Name });
            Assert.Single(newSet.DefaultClassList);
            // Only field 7's default list is carried over; field 8's list is not, since the new
            // set already has that field.
            Assert.Equal(7, newSet.DefaultClassList[0][0].Ident);
        }
    }
}
