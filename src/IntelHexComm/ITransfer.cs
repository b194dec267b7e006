/*
 * A contract for a transfer that can be started, cancelled and closed, with separate events for
 * progress, failure and success.
 */
using System;
using SYLELIA.NW;

namespace IntelHexComm {

	public interface ITransfer {

		void Transfer();

		void CancelTransfer();

		void Close();

		event EventHandler<TransferProgressEventArgs> TransferProgress;

		event EventHandler<TransferFailedEventArgs> TransferFailed;

		event EventHandler<TransferSuccessEventArgs> TransferSuccess;

	}
}
