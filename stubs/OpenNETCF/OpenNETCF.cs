// Stand-in for the OpenNETCF library of the handheld: Marshal2 with the two reads
// DestinationInfo makes from native memory, and the Net.ConnectionManager type the web service
// class holds.
using System;
using System.Runtime.InteropServices;

namespace OpenNETCF
{
    /// <summary>
    /// Reads from native memory at an offset from a base address.
    /// </summary>
    public sealed class Marshal2
    {
        private Marshal2()
        {
        }

        /// <summary>
        /// Copies length bytes starting offset bytes after ptr.
        /// </summary>
        public static byte[] ReadByteArray(IntPtr ptr, int offset, int length)
        {
            byte[] data = new byte[length];
            Marshal.Copy(new IntPtr(ptr.ToInt64() + offset), data, 0, length);
            return data;
        }

        /// <summary>
        /// Reads len UTF-16 characters starting offset bytes after ptr. Nulls are kept.
        /// </summary>
        public static string PtrToStringUni(IntPtr ptr, int offset, int len)
        {
            return Marshal.PtrToStringUni(new IntPtr(ptr.ToInt64() + offset), len);
        }
    }
}

namespace OpenNETCF.Net
{
    /// <summary>
    /// The device's connection manager, which brings up a network connection (GPRS, Wi-Fi) on
    /// request. Nothing here asks it for a connection.
    /// </summary>
    public class ConnectionManager
    {
        public ConnectionManager()
        {
        }
    }
}
