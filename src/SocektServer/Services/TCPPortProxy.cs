/*
 * Picks two free TCP ports and stores them in the registry as SpectralPort and HotSpotPort, but
 * only when the socket server's mutex is not found, so a running server keeps its ports.
 */
using Brilerel.Infrastructure;

namespace Brilerel.SocektServer.Services
{
   public static class TCPPortProxy
    {
        public static void CreateTCPPort()
        {
            if (PredictSocketServer.IsSocektServerNotExist())
            {
                // The first port found becomes the spectral port and the second the hot spot port;
                // when no table is read, the defaults 8001 and 8002 are used.
                int[] portList = TCPHelper.GetFreePort(8001, 8999, 2);
                if (portList == null)
                {
                    Logging.Info("TCPPortProxy portList==null");
                    portList = new int[] { SpectralPortHelper.DEFAULT_MANAGEMENT_PORT, WNMPortHelper.DEFAULT_MANAGEMENT_PORT };
                
                }

                Logging.Info("TCPPortProxy SpectralPort=" + portList[0].ToString() + ",HotSpotPort" + portList[1].ToString());

                RegGetSetHelper.SetValue(@"HKEY_CURRENT_USER\Software\Atheros\Brilerel", "SpectralPort", portList[0]);
                RegGetSetHelper.SetValue(@"HKEY_CURRENT_USER\Software\Atheros\Brilerel", "HotSpotPort", portList[1]);
            }
        }
    }
}
