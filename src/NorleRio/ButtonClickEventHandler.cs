using System;

namespace NorleRio
{
	/// <summary>
	/// Handler of SIPControl.ButtonClick; e.Button is the key pressed.
	/// </summary>
	public delegate void ButtonClickEventHandler(object sender, ButtonClickEventArgs e);
}
