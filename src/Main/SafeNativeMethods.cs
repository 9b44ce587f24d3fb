/*
 * Declares Netapi32 calls that enumerate servers and free the returned buffer, and the struct each
 * returned entry is read as.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace BL.Main
{
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// SetLastError keeps the Win32 error code for Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("Netapi32", CharSet = CharSet.Unicode, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int NetServerEnum(
            string ServerNane,            // must be null
            int dwLevel,
            ref IntPtr pBuf,
            int dwPrefMaxLen,
            out int dwEntriesRead,
            out int dwTotalEntries,
            int dwservertype,
            string domain,                // null for login domain
            out int dwResumeHandle);

        /// <summary>
        /// Hands back the buffer that NetServerEnum filled through pBuf, so it can be released.
        /// </summary>
        [DllImport("Netapi32", SetLastError = true), SuppressUnmanagedCodeSecurity]
        public static extern int NetApiBufferFree(IntPtr pBuf);

        /// <summary>
        /// Sequential layout keeps the platform id before the name, matching each native entry.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct _SERVER_INFO_100
        {
            internal int sv100_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string sv100_name;
        }

    }
}
