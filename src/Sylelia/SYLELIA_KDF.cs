namespace SYLELIA
{
    /// <summary>
    /// Provides an interface and import method for the import of an .SYLELIA file
    /// </summary>
    public interface KDFImport
    {
        /// <summary>
        /// The length is passed by reference so that an import can read from it or update it while
        /// consuming the reader.
        /// </summary>
        void Import(EndianBinaryReader binaryReader, ref uint lenght);

    }


    /// <summary>
    /// Provides an interface and export method for the export of an .SYLELIA file
    /// </summary>
    public interface KDFExport
    {
        /// <summary>
        /// The writer supplies the byte order, so an implementation writes through it rather than
        /// choosing one itself.
        /// </summary>
        void Export(EndianBinaryWriter binaryWriter);
    }

}
