/*
 * Behavior that strips the system-menu style from the window it is attached to, which removes the
 * title-bar menu and the close, minimize and maximize buttons. The style is changed in the Loaded
 * handler because the native window handle exists by then; detaching unhooks that handler.
 */
using System.Windows.Interactivity;
using System;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;
namespace fenlaria
{
    public class HideCloseButtonOnWindow : Behavior<Window>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (OnLoaded);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= (OnLoaded);
            base.OnDetaching();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            IntPtr windowHandle = new WindowInteropHelper(AssociatedObject).Handle;
            // Reads the current style and clears only the WS_SYSMENU bit, keeping every other
            // style bit.
            SetWindowLong(windowHandle, GWL_STYLE, GetWindowLong(windowHandle, GWL_STYLE) & ~WS_SYSMENU);
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, Int32 nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private const int GWL_STYLE = -16;

        private const int WS_SYSMENU = 0x80000;
    }
}
