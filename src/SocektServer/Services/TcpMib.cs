/*
 * Plain data holders for TCP connection rows: each row keeps its state as text and as a number, a
 * port, and local and remote endpoints, and the table pairs an entry count with an inline array
 * sized to one row.
 */
using System.Net;
using System.Runtime.InteropServices;

namespace Brilerel.SocektServer.Services
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TCPMibTCPRow
    {
        public string StrState;
        public int IntState;
        public int Port;
        public IPEndPoint Local;
        public IPEndPoint Remote;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TCPMibTCPTable
    {
        public int DwNumEntries;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public TCPMibTCPRow[] Table;
    }

}
