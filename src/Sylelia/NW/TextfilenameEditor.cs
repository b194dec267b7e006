/*
 * File-name editor whose open dialog offers a text-file filter first, with an all-files filter as
 * the alternative.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SYLELIA.NW
{
    [Serializable]
    public class TextfilenameEditor : FileNameEditor
    {
        public TextfilenameEditor()
        { }

        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            openFileDialog.Filter = "Text Files|*.txt|All Files|*.*";
        }


    }
}
