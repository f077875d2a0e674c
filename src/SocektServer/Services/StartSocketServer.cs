/*
 * Launches the external SocketServer.exe when its mutex is not found, passing it the spectral and
 * hot spot ports stored in the registry. Both values are read through RegGetSetHelper, checked as
 * integers with fallbacks 8001 and 8002, and joined into the command line. The server thus gets
 * the same registry values that SpectralPortHelper and WNMPortHelper read.
 */
using System;
using System.Diagnostics;
using Brilerel.Infrastructure;

namespace Brilerel.SocektServer.Services
{
   public static class StartSocketServer
    {
       public static void StartSocketServerInstance()
       {
           if (PredictSocketServer.IsSocektServerNotExist())
           {

               object spectralPort = RegGetSetHelper.GetValue(@"HKEY_CURRENT_USER\Software\Atheros\Brilerel", "SpectralPort", SpectralPortHelper.DEFAULT_MANAGEMENT_PORT);
               string spectralPortStr = null;

               object hotSpotPort = RegGetSetHelper.GetValue(@"HKEY_CURRENT_USER\Software\Atheros\Brilerel", "HotSpotPort", WNMPortHelper.DEFAULT_MANAGEMENT_PORT);
               string hotspotPortStr = null;

               int spectralPortNumber;
               // Null covers a missing key and TryParse covers text that is not an integer; for
               // example "abc" gives "8001" while a stored 8005 gives "8005".
               if (spectralPort == null || !int.TryParse(spectralPort.ToString(), out spectralPortNumber))
               {
                   spectralPortStr = SpectralPortHelper.DEFAULT_MANAGEMENT_PORT.ToString();
               }
               else
               {
                   spectralPortStr = spectralPortNumber.ToString();
               }

               int hotSpotPortNumber;
               if (hotSpotPort == null || !int.TryParse(hotSpotPort.ToString(), out hotSpotPortNumber))
               {
                   hotspotPortStr = WNMPortHelper.DEFAULT_MANAGEMENT_PORT.ToString();
               }
               else
               {
                   hotspotPortStr = hotSpotPortNumber.ToString();
               }

               string currentprocessmodul = Process.GetCurrentProcess().MainModule.FileName;
               // Cuts the file name off the running executable's path, for example C:\App\Main.exe
               // gives C:\App, so the server is looked for in the spectral folder beside it.
               string dir = currentprocessmodul.Substring(0, currentprocessmodul.LastIndexOf("\\"));
               string socketserverPath = dir + "\\spectral\\SocketServer.exe";

               try
               {
                   ProcessStartInfo info = new ProcessStartInfo(socketserverPath);
                   Logging.Info("StartSocketServer socketserverPath=" + socketserverPath);
                   // The spectral port comes first, then the hot spot port, separated by one
                   // space, for example "8001 8002".
                   info.Arguments = spectralPortStr + " " + hotspotPortStr;
                   Logging.Info("StartSocketServer Arguments=" + info.Arguments);
                   Process.Start(info);
               }
               catch (Exception ex)
               {
                   // A failed start, such as a missing executable, is only logged and not retried.
                   Logging.Info(ex.ToString());
               }
           }

           

       }

      
    }
}
