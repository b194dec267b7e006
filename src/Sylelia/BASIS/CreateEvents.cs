using System.Linq;
using System.Drawing;

namespace SYLELIA.BASIS
{
    /// <summary>
    /// This class desribes the event to create a new message and is needed 
    /// from all elements to log something into the aplication
    /// </summary>
    public static class CreateEvents
    {
        /// <summary>
        /// This duplicates NW.CreateEvents.InformationsTyp as a separate type. Values from one
        /// namespace do not convert implicitly to the other, even though both have the same
        /// numbers.
        /// </summary>
        public enum InformationsTyp 
        {  
            ERROR,
            INFO,
            DEFAULT
        }

        /// <summary>
        /// The signature matches the NW delegate, but the InformationsTyp parameter makes the two
        /// delegate types incompatible.
        /// </summary>
        public delegate void UpdateInfoBoxEventHandler(string _lineText, Color _lineColor, byte _newLinesAfterText, InformationsTyp _lineTyp);
    }
}
