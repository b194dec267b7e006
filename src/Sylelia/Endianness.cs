namespace SYLELIA
{
    /// <summary>
    /// LittleEndian is the first member, so it has value 0 and is what an uninitialised Endianness
    /// field holds.
    /// </summary>
    public enum Endianness
    {
        /// <summary>
        /// Descriped Device has the value on Little Endian
        /// </summary>
        LittleEndian,

        /// <summary>
        /// Descriped Device has the value on Big Endian
        /// </summary>
        BigEndian,
    }

}
