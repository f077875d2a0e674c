/*
 * Declares the Win32 GetTcpTable import from iphlpapi.dll that TCPHelper uses; bOrder set to true
 * asks for sorted rows.
 */
using System.Runtime.InteropServices;

namespace Brilerel.SocektServer.Services
{
   public class TCPInvokeMethods
    {
        [DllImport("iphlpapi.dll", SetLastError = true)]
        public static extern int GetTcpTable(byte[] pTcpTable, out int pdwSize,
            bool bOrder);

    }
}
