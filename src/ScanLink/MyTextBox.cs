using System;
using System.Windows.Forms;

namespace ScanLink
{
    public class MyTextBox : TextBox
    {
        public MyTextBox()
        {
            // Only WM_LBUTTONDBLCLK is hooked; every other message reaches the text box as normal.
            NorleRio.WndProcHooker.HookWndProc(this, new NorleRio.WndProcHooker.WndProcCallback(WindowMessageHandler),
0x0203 /* WM_LBUTTONDBLCLK */);
        }

        public event EventHandler MyDoubleClick;
        protected void OnMouseDoubleClick(EventArgs e)
        { if (MyDoubleClick != null) MyDoubleClick(this, e); }

        // This function handles window messages that come from the underlying
        // window. In this case, we are interested in WM_LBUTTONDBLCLK messages.
        //
        private int WindowMessageHandler(IntPtr hwnd, uint msg, uint wParam,
        int lParam, ref bool handled)
        {
            // Raise the event, and mark the message as handled.
            OnMouseDoubleClick(EventArgs.Empty);
            // Marking the message handled keeps the default double-click behaviour from also
            // running.
            handled = true;
            return 0;
        }
    }
}
