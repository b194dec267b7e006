using System.Linq;
using System.Drawing;

namespace SYLELIA.NW
{
    /// <summary>
    /// This class desribes the event to create a new message and is needed 
    /// from all elements to log something into the aplication
    /// </summary>
    public static class CreateEvents
    {
        /// <summary>
        /// Without explicit values, ERROR is 0, INFO is 1 and DEFAULT is 2. Reordering the members
        /// changes these numbers.
        /// </summary>
        public enum InformationsTyp 
        {  
            ERROR,
            INFO,
            DEFAULT
        }

        /// <summary>
        /// Handlers get the text, its colour, how many blank lines follow it, and its category.
        /// </summary>
        public delegate void UpdateInfoBoxEventHandler(string _lineText, Color _lineColor, byte _newLinesAfterText, InformationsTyp _lineTyp);
    }
}
