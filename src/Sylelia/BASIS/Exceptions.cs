namespace SYLELIA.BASIS
{
    using System;

    /// <summary>
    /// Thrown by DefaultClass for what cannot be done with a record of unknown structure.
    /// </summary>
    [Serializable]
    public class NotBekanntesElementException : Exception
    {
        public NotBekanntesElementException()
            : base("Nicht bekanntes Element")
        {
        }
    }

    /// <summary>
    /// Input error of the maintenance program, raised by the data class setters.
    /// </summary>
    [Serializable]
    public class WartungsprogrammFehler : Exception
    {
        public WartungsprogrammFehler(string message)
            : base(message)
        {
        }
    }
}
