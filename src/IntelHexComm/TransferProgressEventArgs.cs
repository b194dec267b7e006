/*
 * Event data for the three outcomes of a transfer: progress as a percent with a description,
 * failure as a reason with a message-box flag, and success as a byte count with an optional
 * pointer list.
 */
using System;

namespace IntelHexComm
{
    public class TransferProgressEventArgs : EventArgs
    {
        private int percent;
        private string description;


        /// <summary>
        /// The progress value is stored as given, with no check that it lies between 0 and 100.
        /// </summary>
        public TransferProgressEventArgs(int _progress, string _description)
        {
            this.percent = _progress;
            this.description = _description;
        }

        public int Progress
        {
            get { return this.percent; }
            set { this.percent = value; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }
    }   // End of public class TransferProgressEventArgs : Event Args

    public class TransferFailedEventArgs : EventArgs
    {
        private string reason;
        private bool showInMessageBox;


        /// <summary>
        /// This class only carries the flag; nothing here shows a message box.
        /// </summary>
        public TransferFailedEventArgs(string _reason, bool _showInMessageBox)
        {
            this.reason = _reason;
            this.showInMessageBox = _showInMessageBox;
        }

        public string Reason
        {
            get { return this.reason; }
            set { this.reason = value; }
        }
        public bool ShowInMessageBox
        {
            get { return this.showInMessageBox; }
            set { this.showInMessageBox = value; }
        }
    }   // End of public class TransferFailedEventArgs : Event Args

    public class TransferSuccessEventArgs : EventArgs
    {
        private int bytesTransfered = 0;
        /// <summary>
        /// No constructor sets the pointer list, so it stays null unless assigned through PtrList
        /// after construction.
        /// </summary>
        private Structures.PointerList_Basis? ptrList = null;

        public TransferSuccessEventArgs(int _bytesTransfered)
        {
            this.bytesTransfered = _bytesTransfered;
        }

        public int BytesTransfered
        {
            get { return this.bytesTransfered; }
            set { this.bytesTransfered = value; }
        }

        public Structures.PointerList_Basis? PtrList 
        {
            get { return this.ptrList; }
            set { this.ptrList = value; }
        }
    }   // End of public class TransferSuccessEventArgs : Event Args
}   // End of namespace IntelHexComm
