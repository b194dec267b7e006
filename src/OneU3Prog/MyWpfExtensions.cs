/*
 * Lets a WPF visual act as an owner for Windows Forms APIs by exposing the native window handle of
 * its presentation source through IWin32Window.
 */
namespace OneU3Prog {
  using System;
  using System.Windows;
  using System.Windows.Interop;
  using System.Windows.Forms;
  using System.Windows.Media;

  public static class MyWpfExtensions {
    public static System.Windows.Forms.IWin32Window GetIWin32Window(this Visual visual) {
      // The visual must sit in a shown HwndSource-hosted window; otherwise the as-cast yields null
      // and reading Handle throws.
      HwndSource source =
        PresentationSource.FromVisual(visual) as HwndSource;
      System.Windows.Forms.IWin32Window win = new WindowHandleWrapper(source.Handle);

      return win;
    }

    private class WindowHandleWrapper : System.Windows.Forms.IWin32Window {
      private readonly System.IntPtr handle;

      public WindowHandleWrapper(nint windowHandle) {
        handle = windowHandle;
      }

      nint System.Windows.Forms.IWin32Window.Handle {
        get { return handle; }
      }
    }
  }
}
