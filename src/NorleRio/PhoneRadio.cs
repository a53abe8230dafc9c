using System;

namespace NorleRio
{
	/// <summary>
	/// The handheld's phone radio (GPRS). Here it only records that it was switched on.
	/// </summary>
	public class PhoneRadio
	{
		private bool on;

		public PhoneRadio()
		{
		}

		public bool On
		{
			get
			{
				return on;
			}
		}

		public void SwitchOn()
		{
			on = true;
		}
	}
}
