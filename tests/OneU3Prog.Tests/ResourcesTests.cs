/*
 * Checks that the sensor table title text is found in the embedded resources under the name the
 * lookup uses.
 */
using Xunit;

namespace OneU3Prog.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void TextsComeFromTheEmbeddedResourcesUnderTheNameTheLookupUses()
        {
            Assert.Equal("Sensortabelle", OneU3Prog.Properties.Resources.SensorTable_Title);
        }
    }
}
