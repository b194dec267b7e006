/*
 * Holds five auto-properties, four grouped under "Header" and Name under its own category, so
 * component-model property viewers can group them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SYLELIA.BASIS
{
    /// <summary>
    /// ReadOnly(true) on the type marks instances as read-only to component-model editors, while
    /// the setters stay usable from code.
    /// </summary>
    [Serializable()]
    [System.ComponentModel.Category("Header")]
    [System.ComponentModel.ReadOnly(true)]
    public class DataFieldClass
    {

        [System.ComponentModel.Category("Header")]
        public char Ident { get; set; }

        [System.ComponentModel.Category("Header")]
        public ushort FieldNum { get; set; }

        [System.ComponentModel.Category("Header")]
        public ushort Len { get; set; }

        [System.ComponentModel.Category("Header")]
        public uint Adr { get; set; }

        [System.ComponentModel.Category("Strukturname")]
        public String Name { get; set; }
    }
}
