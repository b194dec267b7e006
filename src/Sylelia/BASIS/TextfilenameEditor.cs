/*
 * A property-grid file name editor whose open dialog gets an empty filter, replacing the base
 * class's dialog setup.
 */
namespace SYLELIA.BASIS {
    using System;
    using System.Windows.Forms.Design;

    [Serializable]
    public class TextfilenameEditor : FileNameEditor {
        #region Methods (1)

        // Protected Methods (1) 

        protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog) {
            openFileDialog.Filter = "";
        }

        #endregion Methods
    }
}
