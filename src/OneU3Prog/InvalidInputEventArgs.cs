using System;

namespace OneU3Prog
{
    /// <summary>
    /// Schnittstelle zwischen NumberTextBox und den Formen
    /// gibt an wie Invalid Inputs behandelt werden sollen
    /// </summary>
    public class InvalidInputEventArgs : EventArgs
    {
        /// <summary>
        /// Read-only to subscribers; set once in the constructor.
        /// </summary>
        private string _Input;

        /// <summary>
        /// Default Konstruktor
        /// </summary>
        internal InvalidInputEventArgs(string input)
        {
            // The rejected text as it would have read after the edit, not just the typed
            // characters.
            Input = input;
        }

        /// <summary>
        /// Input Semantische Schnittstelle
        /// </summary>
        public string Input
        {
            get
            {
                return _Input;
            }
            private set
            {
                _Input = value;
            }
        }
    }
}
