/*
 * Finds free local TCP ports by reading the system TCP connection table and probing the remaining
 * candidates. GetTcpPortList fills a buffer through GetTcpTable and parses each row's local port.
 * GetFreePort then walks a port range, skips ports already in that table, and keeps those
 * NetHelper.GetIsTcpPortAvailable accepts until enough are found.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using Brilerel.Infrastructure;
using Atheros.Toolkit;

namespace Brilerel.SocektServer.Services
{
   public static class TCPHelper
    {
       public static int[] GetFreePort(int startPort, int endPort, int portCount )
       {
           if (portCount <= 0)
           {
               throw new System.ArgumentException("portCount");
           }
           int count=0;
           int[] portarr = new int[portCount];

           TCPMibTCPTable list = GetTcpPortList();

           // An empty table, which is also what GetTcpPortList returns when both reads fail, gives
           // null instead of an array.
           if (list.DwNumEntries == 0)
           {
               return null;
           }

           // endPort is exclusive, so a range of 8001 to 8999 tests 8001 through 8998.
           for (int p = startPort; p < endPort; p++)
           {
               bool notInTable = true;
               foreach (TCPMibTCPRow port in list.Table)
               {
                   if (p == port.Port)
                   {
                       notInTable = false;
                       break;
                   }
               }
               if (notInTable)
               {
                   if (NetHelper.GetIsTcpPortAvailable(p))
                   {
                       portarr[count] = p;
                       count++;
                       Logging.Info("TCPHelper.GetFreePort GetIsTcpPortAvailable true,port="+p.ToString());
                   }
                   else
                   {
                       Logging.Info("TCPHelper.GetFreePort GetIsTcpPortAvailable false,port=" + p.ToString());
                   }
               }
               // Stops once portCount ports are kept; if the range runs out first, the unfilled
               // slots stay 0.
               if (count == portCount)
               {
                   break;
               }
           }

           return portarr;
       }

       private static TCPMibTCPTable GetTcpPortList()
       {
           byte[] bytes = new byte[20000];
           int size = 20000;
           // The first call tries a 20000-byte buffer; when it fails, size holds the length the
           // table needs, and the second call retries with a buffer of that size.
           int ret = TCPInvokeMethods.GetTcpTable(bytes, out size, true);
           if (ret != 0)
           {
               bytes = new byte[size];
               ret = TCPInvokeMethods.GetTcpTable(bytes, out size, true);
               if (ret != 0)
               {
                   return new TCPMibTCPTable();
               }
           }

           TCPMibTCPTable mibTable = new TCPMibTCPTable();

           int startIndex = 0;
           // The buffer starts with a 4-byte entry count, followed by 20-byte rows of state, local
           // address, local port, remote address and remote port.
           mibTable.DwNumEntries = BitConverter.ToInt32(bytes, startIndex);

           startIndex += 4;
           mibTable.Table = new TCPMibTCPRow[mibTable.DwNumEntries];

           for (int i = 0; i < mibTable.DwNumEntries; i++)
           {
               startIndex += 8;
               // Skipping 8 bytes reaches the local port, kept in network byte order in the low
               // two bytes; for example bytes 1F 41 00 00 give 0x1F41 = 8001. The 12 bytes skipped
               // afterwards pass the remote fields.
               int port = (bytes[startIndex] << 8) + bytes[startIndex + 1] + (bytes[startIndex + 2] << 24) + (bytes[startIndex + 3] << 16);
               mibTable.Table[i].Port = port;
               startIndex += 12;
           }
           return mibTable;
       }
    }
}
