/*
 * Manages one FTDI USB serial connection on a background worker thread. Public calls only enqueue
 * work items, and a single loop dequeues them and drives a state machine over WorkerState. Each
 * state change posts another item, so the machine keeps stepping. When nothing arrives for
 * CheckTimeout milliseconds, the loop queues a device-list refresh and a state tick. Shared state
 * lives in the context object, which is also the lock, and events are raised from the worker
 * thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Threading;
using Sylelia;


namespace USBCS
{
	public class USBConnectionManagement : IDisposable
	{
		#region private types

		/// <summary>
		/// Shared between callers and the worker thread; the outer class locks this instance for
		/// every access.
		/// </summary>
		private class WorkerContext
		{
			public int Timeout = 1000;
			public Stream Stream = null;
			public WorkerState State = WorkerState.Closed;
			/// <summary>
			/// Pending requests in arrival order; filled by PostWorkItem and drained one item per
			/// loop pass.
			/// </summary>
			public Queue<USBConnectionManagement.WorkItem> WorkItems = new Queue<USBConnectionManagement.WorkItem>();
			public UsbDeviceInfo Device = null;
			public List<UsbDeviceInfo> Devices = new List<UsbDeviceInfo>();
			public List<UsbDeviceInfo> AllFtdiDevices = new List<UsbDeviceInfo>();
			public List<string> Descriptions = new List<string>();
		}
		/// <summary>
		/// The worker treats NotConnectable2 as a connect request, Close2 as a re-read of device
		/// info, Reset as close, Connected2 as a device-list rescan and Connect2 as a plain state
		/// tick; Idle marks an empty queue.
		/// </summary>
		private enum WorkerEventType
		{
			Idle,
			Connect2,
			ReadDeviceInfo2,
			Connected2,
			NotConnectable2,
			Close2,
			Reset,
			Refresh,
		}
		private class WorkItem
		{
			private WorkerEventType workerEvent;
			private UsbDeviceInfo deviceInfo;
			
			#region Public properties

			public WorkerEventType WorkerEvent
			{
				get { return workerEvent; }
				set { workerEvent = value; }
			}
			public UsbDeviceInfo DeviceInfo
			{
				get { return deviceInfo; }
				set { deviceInfo = value; }
			}

			#endregion //  Public properties
		}
		private sealed class DeviceFilter
		{
			public List<string> descriptions;

			public bool MatchesDescription(UsbDeviceInfo device)
			{
				return descriptions.Contains(device.Description);
			}
		}
		#endregion  // private types

		#region Public types

		/// <summary>
		/// HandleWorkItem switches on this value, not on the item kind, so the same item can do
		/// different things in different states.
		/// </summary>
		public enum WorkerState
		{
			Closed = 0,
			Connect = 1,
			ReadInfo = 2,
			Connected = 3,
			NotConnectable = 4,
			Close = 5,
		}

		#endregion  // Public types

		#region Fields

		private BackgroundWorker worker;
		private AutoResetEvent workEvent;
		private ManualResetEvent stopEvent;
		private FtdiUsbSerialClient client;
		private WorkerContext context;

		#endregion  // Fields

		#region Public methods

		/// <summary>
		/// Starts the worker loop immediately; it raises DeviceListChanged and ConnectionChanged
		/// once on entry.
		/// </summary>
		public USBConnectionManagement()
		{
			workEvent = new AutoResetEvent(false);
			stopEvent = new ManualResetEvent(false);
			client = null;
			context = new USBConnectionManagement.WorkerContext();

			worker = new BackgroundWorker();
			worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            worker.RunWorkerAsync();
		}
		public void Dispose()
		{
			Close();
		}

		#region Properties

		/// <summary>
		/// Milliseconds the worker waits for a signal before treating the pass as idle; it is read
		/// on every pass, so a change applies from the next wait.
		/// </summary>
		public int CheckTimeout
		{
			get { lock (context) return context.Timeout; }
			set { lock (context) context.Timeout = value; }
		}
		public Stream UsbStream
		{
			get { lock (context) return context.Stream; }
			private set { lock (context) context.Stream = value; }
		}
		public WorkerState WorkingState
		{
			get { lock (context) return context.State; }
			private set { lock (context) context.State = value; }
		}
		/// <summary>
		/// Returns the context's list object, not a copy; the worker replaces it on refresh and
		/// removes the device being connected from it.
		/// </summary>
		public List<UsbDeviceInfo> DeviceList
		{
			get { lock (context) return context.Devices; }
			private set { lock (context) context.Devices = value; }
		}
		public List<UsbDeviceInfo> AllFtdiDeviceList
		{
			get { lock (context) return context.AllFtdiDevices; }
			private set { lock (context) context.AllFtdiDevices = value; }
		}
		public UsbDeviceInfo ConnectedDevice
		{
			get { lock (context) return context.Device; }
			private set { lock (context) context.Device = value; }
		}

		#endregion  // Properties

		#region Methods

		/// <summary>
		/// A copy, so RefreshDeviceList can filter with it outside the lock.
		/// </summary>
		public List<string> GetSupportedDescriptions()
		{
			lock (context)
				return new List<string>(context.Descriptions);
		}
		public void AddSupportedDescription(string _description)
		{
			lock (context)
				context.Descriptions.Add(_description);
		}
		public Boolean IsConnected()
		{
			return (WorkingState == WorkerState.Connected);
		}
		/// <summary>
		/// Only queues the request; the connection advances over several worker passes to Connected
		/// or NotConnectable, and another connected device is closed first.
		/// </summary>
		public void ConnectDevice(UsbDeviceInfo _device)
		{
			PostWorkItem(WorkerEventType.NotConnectable2, _device);
		}
		/// <summary>
		/// In the Connected state, Close2 sends the machine back to ReadInfo, so ReadDeviceInfo
		/// handlers run again.
		/// </summary>
		public void UpdateDeviceInfo()
		{
			PostWorkItem(WorkerEventType.Close2, null);
		}

		/// <summary>
		/// Reset closes from Connected or NotConnectable and has no effect in Closed.
		/// </summary>
		public void CloseDevice()
		{
			PostWorkItem(WorkerEventType.Reset, null);
		}
		public void Close()
		{
			CloseDevice();
			// CloseDevice only queues a Reset. If the worker sees the stop event first, it closes
			// any open client itself before it exits.
			stopEvent.Set();
			worker.CancelAsync();
		}

		#endregion // Methods
		#endregion  // Public methods

		#region Events

		#region WorkingStateChanged

		public event EventHandler WorkingStateChanged;
		protected void OnWorkingStateChanged()
		{
			if (WorkingStateChanged != null)
				WorkingStateChanged(this, EventArgs.Empty);
		}

		#endregion  // WorkingStateChanged

		#region DeviceListChanged

		public event EventHandler DeviceListChanged;
		protected void OnDeviceListChanged()
		{
			if (DeviceListChanged != null)
				DeviceListChanged(this, EventArgs.Empty);
		}

		#endregion  // DeviceListChanged

		#region ConnectionChanged

		public event EventHandler ConnectionChanged;
		protected void OnConnectionChanged()
		{
			if (ConnectionChanged != null)
				ConnectionChanged(this, EventArgs.Empty);
		}

		#endregion  // ConnectionChanged

		#region ReadDeviceInfo

		public event EventHandler ReadDeviceInfo;
		/// <summary>
		/// Handlers read from the device over the open stream and set VersionInfo; a null result
		/// leaves the device NotConnectable.
		/// </summary>
		protected void OnReadDeviceInfo(Stream _stream, ref object _info)
		{
			if (ReadDeviceInfo != null)
			{
				ReadDeviceInfoEventArgs eArgs = new ReadDeviceInfoEventArgs(_stream, _info);
				ReadDeviceInfo(this, eArgs);
				// Handlers may replace VersionInfo on the event args. The final value is copied back to
				// the caller through the ref parameter.
				_info = eArgs.VersionInfo;
			}
		}

		#endregion  // ReadDeviceInfo


		#endregion  // Events
		#region private methods

		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// The stop event comes first because WaitAny reports the lowest signalled index, so
			// stopping wins over pending work.
			WaitHandle[] handles = new WaitHandle[2];
			handles[0] = stopEvent;
			handles[1] = workEvent;
			WaitHandle[] waitHandles = handles;
			
			Dictionary<UsbDeviceInfo, Int32> devices = new Dictionary<UsbDeviceInfo, Int32>();
			OnDeviceListChanged();
			OnConnectionChanged();

			while (!e.Cancel)
			{
				// Both a signal and WaitHandle.WaitTimeout fall through to dequeue, so items whose
				// signals the AutoResetEvent merged are still handled.
				Int32 index = WaitHandle.WaitAny(waitHandles, CheckTimeout);
				if (index == 0)
				{
					// Closing runs the Close state directly; items still queued are left
					// unprocessed when the method returns.
					if (client != null)
					{
						WorkingState = WorkerState.Close;
						HandleWorkItem(new WorkItem { WorkerEvent = WorkerEventType.Reset, DeviceInfo = null });
					}
					return;
				}
				WorkItem item;
				if (TryGetWorkItem(out item))
				{
					// Connected2 items never reach the state machine; they only rescan devices.
					if (item.WorkerEvent == WorkerEventType.Connected2)
						RefreshDeviceList(devices);
					else
						HandleWorkItem(item);
				}
				else
				{
					// Idle pass: rescan, then tick the current state, so NotConnectable retries
					// reading device info every CheckTimeout.
					PostWorkItem(WorkerEventType.Connected2, null);
					PostWorkItem(WorkerEventType.Connect2, null);
				}
			}
		}
		/// <summary>
		/// Advances at most one state per call. Connecting: Closed with NotConnectable2 goes to
		/// Connect; the next Connect2 opens the client and goes to ReadInfo; the next one raises
		/// ReadDeviceInfo and goes to Connected or NotConnectable.
		/// </summary>
		private void HandleWorkItem(WorkItem item)
		{
			WorkerState state = WorkingState;
			switch (state)
			{
				case WorkerState.Closed:
					if (item.WorkerEvent == WorkerEventType.NotConnectable2)
					{
						ConnectedDevice = item.DeviceInfo;
						if (ConnectedDevice != null)
							DeviceList.Remove(ConnectedDevice);
						SetWorkingState(WorkerState.Connect);
						return;
					}
					break;
				case WorkerState.Connect:
					// A new client is created on each attempt and stays assigned even if Open
					// fails, so NotConnectable and Close can still call it.
					client = new FtdiUsbSerialClient(ConnectedDevice.Description, ConnectedDevice.Serial);
					if (client.Open(115200, 8, 1, 0))
					{
						UsbStream = client.GetStream();
						SetWorkingState(WorkerState.ReadInfo);
						return;
					}
					SetWorkingState(WorkerState.NotConnectable);
					return;
				case WorkerState.ReadInfo:
					if (client.IsOpen)
					{
						object info = null;
						OnReadDeviceInfo(UsbStream, ref info);
						ConnectedDevice.Information = info;
						if (info != null)
							SetWorkingState(WorkerState.Connected);
						else
							SetWorkingState(WorkerState.NotConnectable);
						OnConnectionChanged();
						// Rescan so the list reflects the device that was taken out of it.
						PostWorkItem(WorkerEventType.Connected2, null);
						return;
					}
					SetWorkingState(WorkerState.NotConnectable);
					return;
				case WorkerState.Connected:
					if (item.WorkerEvent == WorkerEventType.Reset)
					{
						SetWorkingState(WorkerState.Close);
						return;
					}
					if (!client.IsOpen)
					{
						SetWorkingState(WorkerState.NotConnectable);
						return;
					}
					if (item.WorkerEvent == WorkerEventType.NotConnectable2)
					{
						// Closes the current device and re-queues the request behind the Connect2
						// that SetWorkingState posted. The queue becomes [Connect2,
						// NotConnectable2]: Connect2 runs Close and reaches Closed, then
						// NotConnectable2 starts the new connection.
						if (ConnectedDevice != item.DeviceInfo)
						{
							SetWorkingState(WorkerState.Close);
							PostWorkItem(WorkerEventType.NotConnectable2, item.DeviceInfo);
							return;
						}
					}
					else if (item.WorkerEvent == WorkerEventType.Close2)
					{
						SetWorkingState(WorkerState.ReadInfo);
						return;
					}
					else if (ConnectedDevice.Information == null)
					{
						SetWorkingState(WorkerState.ReadInfo);
						return;
					}
					break;
				case WorkerState.NotConnectable:
					if (item.WorkerEvent == WorkerEventType.Reset)
					{
						SetWorkingState(WorkerState.Close);
						return;
					}
					// A client that is no longer open is closed rather than retried.
					if (!client.IsOpen)
					{
						SetWorkingState(WorkerState.Close);
						return;
					}
					if (item.WorkerEvent == WorkerEventType.NotConnectable2)
					{
						if (ConnectedDevice != item.DeviceInfo)
						{
							SetWorkingState(WorkerState.Close);
							PostWorkItem(WorkerEventType.NotConnectable2, item.DeviceInfo);
							return;
						}
					}
					else
					{
						// Any item other than Reset and NotConnectable2, including the idle tick,
						// retries reading device info.
						object info = null;
						OnReadDeviceInfo(UsbStream, ref info);
						ConnectedDevice.Information = info;
						if (info != null)
						{
							SetWorkingState(WorkerState.Connected);
							OnConnectionChanged();
							PostWorkItem(WorkerEventType.Connected2, null);
							return;
						}
					}
					break;
				// Reached from Connected, NotConnectable or the stop path, all of which hold a
				// client.
				case WorkerState.Close:
					if (UsbStream != null)
					{
						UsbStream.Close();
						UsbStream = null;
					}
					ConnectedDevice = null;
					client.Close();
					client = null;
					SetWorkingState(WorkerState.Closed);
					OnConnectionChanged();
					// Rescan so the closed device can reappear in DeviceList.
					PostWorkItem(WorkerEventType.Connected2, null);
					return;
				default:
					// Sets the property directly, so no Connect2 is posted and no
					// WorkingStateChanged is raised.
					WorkingState = WorkerState.NotConnectable;
					break;
			}
		}
		/// <summary>
		/// Posting Connect2 lets the next state run on the following pass instead of waiting for
		/// the idle timeout.
		/// </summary>
		private void SetWorkingState(WorkerState newState)
		{
			WorkingState = newState;
			PostWorkItem(WorkerEventType.Connect2, null);
			OnWorkingStateChanged();
		}
		/// <summary>
		/// Enumerates all FTDI devices with a temporary client, keeps those whose Description is
		/// supported and drops the connected device. DeviceListChanged is raised only when
		/// Utils.arrays_equal finds the result differs from the previous snapshot.
		/// AllFtdiDeviceList is replaced on every call.
		/// </summary>
		private void RefreshDeviceList(Dictionary<UsbDeviceInfo, Int32> devices)
		{
			using (FtdiUsbSerialClient usbClient = new FtdiUsbSerialClient())
			{
				DeviceFilter filter = new DeviceFilter();
				UsbDeviceInfo[] previousDevices = Utils.snapshot<UsbDeviceInfo>(DeviceList);
				filter.descriptions = GetSupportedDescriptions();
				List<UsbDeviceInfo> allDevices = usbClient.DeviceInformation;
				List<UsbDeviceInfo> supportedDevices = allDevices.FindAll(filter.MatchesDescription);
				if (ConnectedDevice != null)
				{
					supportedDevices.Remove(ConnectedDevice);
				}
				if (!Utils.arrays_equal<UsbDeviceInfo>(previousDevices, supportedDevices.ToArray()))
				{
					DeviceList = supportedDevices;
					OnDeviceListChanged();
				}
				AllFtdiDeviceList = allDevices;
			}
		}

		/// <summary>
		/// The enqueue and the signal happen under one lock; several posts before the worker wakes
		/// collapse into a single AutoResetEvent signal.
		/// </summary>
		private void PostWorkItem(WorkerEventType workerEvent, UsbDeviceInfo deviceInfo)
		{
			lock(context)
			{
				context.WorkItems.Enqueue(
					new WorkItem
					{
						WorkerEvent = workerEvent,
						DeviceInfo = deviceInfo
					});
				workEvent.Set();
			}
		}	
		/// <summary>
		/// On an empty queue the out item is an Idle placeholder and the result is false.
		/// </summary>
		private Boolean TryGetWorkItem(out USBConnectionManagement.WorkItem item)
		{
			lock(context)
			{
				if (context.WorkItems.Count > 0)
				{
					item = context.WorkItems.Dequeue();
					return true;
				}
				else
				{
					item = new WorkItem
					{
						WorkerEvent = WorkerEventType.Idle,
						DeviceInfo = null
					};
					return false;
				}
			}
		}
		#endregion // private methods

	}
}
