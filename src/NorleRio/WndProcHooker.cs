using System;
using System.Windows.Forms;

namespace NorleRio
{
	/// <summary>
	/// Lets a caller handle one window message of a control before the control does. The hook
	/// sits in the control's WindowTarget, which every message of the control passes through.
	/// </summary>
	public static class WndProcHooker
	{
		/// <summary>
		/// Called for the hooked message. Setting handled keeps the message from the control; the
		/// return value is then the message's result.
		/// </summary>
		public delegate int WndProcCallback(IntPtr hwnd, uint msg, uint wParam, int lParam, ref bool handled);

		/// <summary>
		/// Hooks msg of ctl to callback. Hooking another message of the same control adds a
		/// second hook in front of the first.
		/// </summary>
		public static void HookWndProc(Control ctl, WndProcCallback callback, uint msg)
		{
			ctl.WindowTarget = new HookedTarget(ctl.WindowTarget, callback, msg);
		}

		private class HookedTarget : IWindowTarget
		{
			private IWindowTarget next;
			private WndProcCallback callback;
			private uint msg;

			public HookedTarget(IWindowTarget next, WndProcCallback callback, uint msg)
			{
				this.next = next;
				this.callback = callback;
				this.msg = msg;
			}

			public void OnHandleChange(IntPtr newHandle)
			{
				next.OnHandleChange(newHandle);
			}

			public void OnMessage(ref Message m)
			{
				if ((uint)m.Msg == msg)
				{
					bool handled = false;
					// wParam and lParam are 32-bit on the device; only their low 32 bits are used.
					int result = callback(m.HWnd, (uint)m.Msg, (uint)m.WParam.ToInt64(),
						(int)m.LParam.ToInt64(), ref handled);
					if (handled)
					{
						m.Result = new IntPtr(result);
						return;
					}
				}
				next.OnMessage(ref m);
			}
		}
	}
}
