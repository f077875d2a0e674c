/*
 * Supplies the spectral service port from the SpectralPort registry value, falling back to 8001.
 */
using System;
using Brilerel.Infrastructure;

namespace Brilerel.SocektServer.Services
{
public static class SpectralPortHelper
{
	public const int DEFAULT_MANAGEMENT_PORT = 8001;
	
	public static int ManagementPort
	{
		get
		{
			try
			{
				// A missing key gives null and a value of another type fails the unboxing cast;
				// both throw and end in the catch.
				return (int)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Atheros\Brilerel", "SpectralPort", DEFAULT_MANAGEMENT_PORT);
			}
			catch(Exception ex)
			{
                Logging.Info(ex.ToString());
				return DEFAULT_MANAGEMENT_PORT;
			}
			
		}
	}
}
}
