/*
 * Sets up the spectral analyser module: it picks and stores ports, creates the proxy, registers it
 * with ServiceKit, then starts the socket server.
 */
using Atheros.Toolkit.Modularity;
using Atheros.Toolkit;
using Brilerel.SpectralAnalyser.Services;
using Brilerel.SocektServer.Services;

namespace Brilerel.SpectralAnalyser
{
    [ModuleRegistration("SpectralAnalyser")]
    public class SpectralAnalyserModule : IModuleAware
    {
        #region IModuleAware Members

        public void Initialize(IModuleProperties properties)
        {

            // Must run first, because the proxy's constructor and the server launch both read the
            // ports this step writes to the registry.
            TCPPortProxy.CreateTCPPort();

            ISpectralAnalyserProxy spectralAnalyserProxy = new SpectralAnalyserProxy();
            ServiceKit.Register<ISpectralAnalyserProxy>(spectralAnalyserProxy);
            StartSocketServer.StartSocketServerInstance();
        }

        #endregion
    }
}
