/*
 * Allows only one running copy of the program, checked by App's static constructor before any App
 * instance exists. The first process creates a named semaphore keyed by its executable file name.
 * A later process finds that name already taken, restores and foregrounds the main window of
 * another process with the same process name, and exits.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;


namespace OneU3Prog
{

	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{

		/// <summary>
		/// Held in a static field so the named semaphore stays referenced for the lifetime of the
		/// first process.
		/// </summary>
		private static readonly System.Threading.Semaphore singleInstanceWatcher;
		private static readonly bool createdNew;


		static App()
		{
			// just see if we are already running
			singleInstanceWatcher = new System.Threading.Semaphore(0, 1, System.IO.Path.GetFileName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName), out createdNew);
			if (createdNew)
				return;

			// if we were running - find the first other instance
			Process current = Process.GetCurrentProcess();
			foreach (Process process in Process.GetProcessesByName(current.ProcessName))
			{
				// GetProcessesByName also returns the current process, so it is skipped here.
				if (process.Id != current.Id)
				{
					// bring it's window to the foreground
					NativeMethods.SetForegroundWindow(process.MainWindowHandle);
					NativeMethods.ShowWindow(process.MainWindowHandle, WindowShowState.Restore);
					break;
				}
			}

			// Exit code 0 ends this process before any application window is created.
			Environment.Exit(0);
		}


		/// <summary>
		/// Values are the Win32 ShowWindow command codes; ShowMaximized and Maximize share the
		/// value 3.
		/// </summary>
		internal enum WindowShowState : uint
		{
			Hide = 0u,
			Normal = 1u,
			ShowMinimized = 2u,
			ShowMaximized = 3u,
			Maximize = 3u,
			ShowNoActivate = 4u,
			Show = 5u,
			Minimize = 6u,
			ShowMinNoActive = 7u,
			ShowNa = 8u,
			Restore = 9u,
			ShowDefault = 10u,
			ForceMinimize = 11u,
		}


		private static class NativeMethods
		{
			[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
			internal static extern bool SetForegroundWindow(IntPtr hWnd);

			[DllImport("user32.dll", EntryPoint = "ShowWindow")]
			internal static extern bool ShowWindow(IntPtr hWnd, WindowShowState nCmdShow);
		}

	}
}
