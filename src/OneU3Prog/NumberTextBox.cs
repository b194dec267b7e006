using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OneU3Prog
{
    /// <summary>
    /// Schränkt eine <para>TextBox</para> ein sodass nur Zahlen eingegeben werden können
    /// </summary>
    public class NumberTextBox : TextBox
    {
        /// <summary>
        /// EventHandler, primär für Invalid Input Events
        /// </summary>
        private EventHandler<InvalidInputEventArgs> _InvalidInput;

        /// <summary>
        /// StandardConstruckter
        /// registeration von Events
        /// </summary>
        public NumberTextBox()
        {
            // Paste bypasses PreviewTextInput, so it needs its own check.
            DataObject.AddPastingHandler(this, DataObjectPasting);
            this.IsEnabled = true;
        }


        /// <summary>
        /// Gibt an welche Eingabe die TextBox zulässt
        /// </summary>
        [Category("Behavior")]
        [Description("Gibt an, welche Eingaben die TextBox zulässt")]
        public NumberInputTypes InputType
        {
            // Defaults to the enum's zero value; a value other than Double or Integer makes
            // validation throw.
            get;
            set;
        }

        /// <summary>
        /// EventHandler Property auf Basis <see cref="_InvalidInput"/>
        /// </summary>
        public event EventHandler<InvalidInputEventArgs> InvalidInput
        {
            add
            {
                _InvalidInput += value;
            }
            remove
            {
                _InvalidInput -= value;
            }
        }

        /// <summary>
        /// Raised das Ereignis, sobald die verlangte Eingabe nicht enthalten ist
        /// </summary>
        /// <param name="input">Die ungültige Eingabe</param>
        protected virtual void OnInvalidInput(string input)
        {
            if (_InvalidInput != null)
            {
                _InvalidInput(this, new InvalidInputEventArgs(input));
            }
        }

        #region Check Input

        /// <summary>
        /// Checks the whole resulting text, not only the new characters.
        /// </summary>
        private bool IsValid(string input)
        {
            // A lone minus sign is allowed while typing a signed number, without raising
            // InvalidInput.
            if (input == "-")
            {
                return InputType == NumberInputTypes.Double;
            }

            switch (InputType)
            {
                case NumberInputTypes.Double:
                    {
                        double tstSigned;
                        // Parses with the current culture, so decimal and group separators follow
                        // it.
                        if (!Double.TryParse(input, out tstSigned))
                        {
                            OnInvalidInput(input);
                            return false;
                        }
                    }
                    break;
                case NumberInputTypes.Integer:
                    {
                        long tstInt;
                        // Rejects decimals and values outside the Int64 range.
                        if (!Int64.TryParse(input, out tstInt))
                        {
                            OnInvalidInput(input);
                            return false;
                        }
                    }
                    break;
                default:
                    throw new NotSupportedException("No Implementation for current Input Type");
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Über diese Methode wird die Eingabe auf Korrektheit geprüft.
        /// </summary>
        /// <param name="e">Eingabeinformationen</param>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            try
            {
                // Builds the text as it would look after typing replaces the selection, e.g.
                // "12|3|4" typed "9" gives "1294".
                var line = Text.Substring(0, this.SelectionStart) + e.Text + Text.Substring(SelectionStart + SelectionLength);

                //ist eingabe gültig?
                if (!IsValid(line))
                {
                    // Marking handled stops the character from being inserted.
                    e.Handled = true;
                }

                // Base is still called when rejected so other preview handling runs.
                base.OnPreviewTextInput(e);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Einschränkung des Einfügen Befehles
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataObjectPasting(object sender, DataObjectPastingEventArgs e)
        {
            // Reads the system clipboard rather than e.DataObject, so the two may differ if the
            // paste source is not the clipboard.
            var dataObject = Clipboard.GetDataObject();
            var isText = dataObject.GetDataPresent(DataFormats.Text);
            if (isText)
            {
                // Rebuilds the text as it would read after pasting over the selection.
                var text = dataObject.GetData(DataFormats.Text).ToString();

                string input = this.Text;

                if (SelectedText.Length > 0)
                {
                    if (SelectionStart == 0)
                        input = text + input.Substring(SelectedText.Length);
                    else
                        input = input.Substring(0, SelectionStart) + text + input.Substring(SelectionStart + SelectedText.Length);
                }
                else
                {
                    input = input.Substring(0, SelectionStart) + text + input.Substring(SelectionStart);
                }
                if (!IsValid(input))
                {
                    // Cancels the whole paste; nothing is partially inserted.
                    e.CancelCommand();
                }
            }
        }
    }
}
