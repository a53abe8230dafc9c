/*
 * Builds a destination record from native memory: a 16-byte GUID at the start, then a Unicode
 * description read from offset 16 with length argument 256 and cut at its first null character.
 */
using System;

namespace OpenNETCF.Net
{
	/// <summary>
	/// Summary description for DestinationInfo.
	/// </summary>
	public class DestinationInfo
	{
		public Guid Guid;
		public string Description;

		private object syncRoot = new object();

		public DestinationInfo()
		{
		}

		public DestinationInfo(IntPtr baseAddr)
		{
			lock(syncRoot)
			{
				this.Guid = new Guid(Marshal2.ReadByteArray(baseAddr, 0, 16));
				this.Description = Marshal2.PtrToStringUni(baseAddr, 16, 256);

				int nullIndex = Description.IndexOf('\0');

				if(nullIndex > -1)
				{
					this.Description = Description.Substring(0, nullIndex);
				}
			}
		}

		internal static int NativeSize = 512;
	}
}
