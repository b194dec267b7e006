using System;
using IntelHexCodec;
using System.ComponentModel;
using System.IO;
using System.Windows.Threading;
using AlneZo.Transfer;
using OneU3Prog;

namespace IntelHexComm
{
    /// <summary>
    /// abstract base class for specific implementations of transfers
    /// </summary>
    public abstract class BaseTransfer : ITransfer
    {
        #region Private/Protected Members
        /// <summary>
        /// TransferHelper
        /// </summary>
        private TransferHelper m_transferHelper;
        /// <summary>
        /// Object to which events are posted through the dispatcher
        /// </summary>
        private DispatcherObject m_eventTarget;
        /// <summary>
        /// BackgroundWorker object to spawn a separate transfer thread
        /// </summary>
        public BackgroundWorker m_worker;
        /// <summary>
        /// Reference to the main window
        /// </summary>
        public MainWindow m_mainWindow;
        #endregion

        #region Properties
        /// <summary>
        /// TransferHelper
        /// </summary>
        public TransferHelper TransferHelper
        {
            get { return m_transferHelper; }
        }
        /// <summary>
        /// Object to which events are posted through the dispatcher
        /// </summary>
        public DispatcherObject EventTarget
        {
            get { return m_eventTarget; }
            // A new target only affects events fired afterwards. Events already queued still run
            // on the old target's dispatcher.
            set { m_eventTarget = value; }
        }
        #endregion

        #region Construction
        /// <summary>
        /// constructor
        /// </summary>
        public BaseTransfer(IhexCodec _ihexCodec, DispatcherObject _eventTarget,
            Stream _communicationStream, MainWindow _window)
        {
            m_eventTarget = _eventTarget;
            m_mainWindow = _window;

            // The helper raises its events on the worker thread. The handlers below forward them
            // through FireAsync, so subscribers to this class receive them on the event target's
            // thread.
            m_transferHelper = new TransferHelper(_ihexCodec, _communicationStream, _window);
            m_transferHelper.TransferProgress += new EventHandler<TransferProgressEventArgs>(m_transferHelper_TransferProgress);
            m_transferHelper.TransferFailed += new EventHandler<TransferFailedEventArgs>(m_transferHelper_TransferFailed);
            m_transferHelper.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(m_transferHelper_TransferSuccess);


            // The worker is created once per instance and reused for every call to Transfer.
            m_worker = new BackgroundWorker();
            m_worker.DoWork += new DoWorkEventHandler(m_worker_DoWork);
            m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_worker_RunWorkerCompleted);
        }

        #region Transfer Helper Events
        /// <summary>
        /// eventhandler fired by the transfer helper to indicate transfer success
        /// </summary>
        private void m_transferHelper_TransferSuccess(object _sender, TransferSuccessEventArgs _e)
        {
            FireTransferSuccess(_e.BytesTransfered);
        }
        /// <summary>
        /// eventhandler fired by the transfer helper to indicate transfer failure
        /// </summary>
        private void m_transferHelper_TransferFailed(object _sender, TransferFailedEventArgs _e)
        {
            FireTransferFailed(_e.Reason, _e.ShowInMessageBox);
        }
        /// <summary>
        /// eventhandler fired by the transfer helper to indicate transfer progress
        /// </summary>
        private void m_transferHelper_TransferProgress(object _sender, TransferProgressEventArgs _e)
        {
            FireTransferProgress(_e.Progress, _e.Description);
        }
        #endregion


        /// <summary>
        /// eventhandler notifies when the worker thread has completed
        /// </summary>
        private void m_worker_RunWorkerCompleted(object _sender, RunWorkerCompletedEventArgs _e)
        {
            if (_e.Error != null)
            {
                FireTransferFailed(_e.Error.Message, true);
            }
        }
        /// <summary>
        /// eventhandler (part of worker thread) starts the actual communcication work
        /// </summary>
        private void m_worker_DoWork(object _sender, DoWorkEventArgs _e)
        {
            // This runs on a thread pool thread, so the UI must not be touched here. Any exception
            // thrown reaches RunWorkerCompleted as its Error, which then raises TransferFailed.
            DoWork(_e);
        }
        /// <summary>
        /// method runs the actual DoWork, to be implemented in derivations
        /// </summary>
        /// <param name="e"></param>
        protected abstract void DoWork(DoWorkEventArgs e);

        /// <summary>
        /// start the transfer through the BackgroundWorker
        /// </summary>
        public void Transfer()
        {
            // RunWorkerAsync throws InvalidOperationException while a previous DoWork is still
            // running, so a new transfer can only start once the last one has ended.
            m_worker.RunWorkerAsync();
        }

        /// <summary>
        /// call to cancel the ongoing transfer
        /// </summary>
        public void CancelTransfer()
        {
            // Cancellation goes through the helper, not through the worker.
            // WorkerSupportsCancellation is never set here, so the worker's CancellationPending is
            // never true, and DoWork must check the helper to stop.
            m_transferHelper.CancelTransfer();
        }

        /// <summary>
        /// close the BaseTransfer
        /// </summary>
        public void Close()
        {
            // Disposing the worker does not stop a DoWork that is still running. Call
            // CancelTransfer first if a transfer may be active.
            m_worker.Dispose();
        }

        #endregion
        #region Events
        /// <summary>
        /// occurs when data has been transferrd
        /// </summary>
        public event EventHandler<TransferProgressEventArgs> TransferProgress;
        /// <summary>
        /// occurs when a transfer failed
        /// </summary>
        public event EventHandler<TransferFailedEventArgs> TransferFailed;
        /// <summary>
        /// occurs when a transfer succeeded
        /// </summary>
        public event EventHandler<TransferSuccessEventArgs> TransferSuccess;

        /// <summary>
        /// method fires the TransferProgress event to report on the current progress
        /// </summary>
        /// <param name="_progress">progress in percent</param>
        /// <param name="_description">a text describing the current progress</param>
        protected void FireTransferProgress(int _progress, string _description)
        {
            // Progress is in percent, for example 50 when half the image has been sent.
            FireAsync(TransferProgress, this, new TransferProgressEventArgs(_progress, _description));
        }

        /// <summary>
        /// method fires the TransferFailed event to report a failed transfer
        /// </summary>
        protected void FireTransferFailed(string _reason, bool _showInMessageBox)
        {
            if (m_transferHelper.IsCanceled)
            {
                string sss = OneU3Prog.Properties.Resources.CancelByUser;
            }

            FireAsync(TransferFailed, this, new TransferFailedEventArgs(_reason, _showInMessageBox));
        }

        /// <summary>
        /// method fires the TransferSuccess event to signal success of tansfer
        /// </summary>
        /// <param name="_bytesTransfered">total count of bytes transfered</param>
        protected void FireTransferSuccess(int _bytesTransfered)
        {
            FireAsync(TransferSuccess, this, new TransferSuccessEventArgs(_bytesTransfered));
        }
        /// <summary>
        /// method fires a TransferEvent on it's thread
        /// </summary>
        protected void FireAsync(Delegate dlg, params object[] pList)
        {
            // With no event target, progress, failure and success are dropped without any notice,
            // and the same happens when nobody has subscribed.
            if (m_eventTarget != null)
            {
                if (dlg != null)
                {
                    // BeginInvoke queues the call on the event target's dispatcher thread and
                    // returns at once, so the worker never waits for subscribers to finish. The
                    // delegate passed in is the event's invocation list at call time, so handlers
                    // added later miss events already queued.
                    DispatcherOperation op = m_eventTarget.Dispatcher.BeginInvoke(dlg, pList);
                }
            }
        }
        #endregion
    }
}
