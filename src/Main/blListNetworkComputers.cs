/*
 * Lists the names of machines on the network that announce themselves as workstations or servers,
 * using the Windows NetServerEnum call and copying each returned name into a list of strings.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace BL.Main
{
    class blListNetworkComputers
    {
        public ArrayList getNetworkComputers()
        {
            ArrayList networkComputers = new ArrayList();
            // -1 lets the API size its buffer to hold all entries in one call.
            int MAX_PREFERRED_LENGTH = -1;
            int SV_TYPE_WORKSTATION = 1;
            int SV_TYPE_SERVER = 2;
            IntPtr buffer = IntPtr.Zero;
            IntPtr tmpBuffer = IntPtr.Zero;
            int entriesRead = 0;
            int totalEntries = 0;
            int resHandle = 0;
            int sizeofINFO = Marshal.SizeOf(typeof(SafeNativeMethods._SERVER_INFO_100));

            try
            {

                // Level 100 returns name-only records, matching the struct whose size is used to
                // step through the buffer. The type mask is 1 | 2 = 3, so both kinds are included.
                int ret = SafeNativeMethods.NetServerEnum(null, 100, ref buffer, MAX_PREFERRED_LENGTH, out entriesRead, out totalEntries, SV_TYPE_WORKSTATION | SV_TYPE_SERVER, null, out resHandle);
                //
                // If the return val is 0 then the func call was successful
                //
                if (ret == 0)
                {
                    // The loop runs to entriesRead, the number of entries actually returned in the
                    // buffer.
                    for (int i = 0; i < entriesRead; i++)
                    {
                        // Entries sit back to back, so entry i starts i struct sizes after the
                        // buffer start.
                        tmpBuffer = new System.IntPtr((long)buffer + (i * sizeofINFO));
                        SafeNativeMethods._SERVER_INFO_100 svrInfo = (SafeNativeMethods._SERVER_INFO_100)Marshal.PtrToStructure(tmpBuffer, typeof(SafeNativeMethods._SERVER_INFO_100));
                        networkComputers.Add(svrInfo.sv100_name);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs through the shared handler, then rethrows, so the caller still sees the
                // failure.
                SystemClass.GlobalError.ErrorHandling(100L, ex, true, ex.Message, "blListNetworkComputers_getNetworkComputers");
                throw ex;
            }
            finally
            {
                // The buffer is allocated by the API and released here on every path, after the
                // names have been copied into managed strings.
                SafeNativeMethods.NetApiBufferFree(buffer);
            }

            // A nonzero return code yields an empty list rather than an error.
            return networkComputers;
        }
    }
}
