// Does the shell's part for the spectral analyser module and no more: registers the closing
// notice, loads the module, navigates to the view's view model, and on Enter (or at the end of
// its input) leaves the view and closes.
using System;
using System.ComponentModel;
using System.Threading;
using Atheros.Toolkit;
using Atheros.Toolkit.Navigability;
using Brilerel.Infrastructure;
using Brilerel.SpectralAnalyser;
using Brilerel.SpectralAnalyser.Views;

namespace ExampleHost
{
    public static class Program
    {
        private sealed class AppClosable : IAppClosable
        {
            public event CancelEventHandler Closing;

            public void Close()
            {
                var handler = this.Closing;
                if (handler != null)
                {
                    handler(this, new CancelEventArgs());
                }
            }
        }

        public static void Main()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            AppClosable appClosable = new AppClosable();
            ServiceKit.Register<IAppClosable>(appClosable);
            try
            {
                new SpectralAnalyserModule().Initialize(null);
            }
            catch (Exception ex)
            {
                Logging.Info("ExampleHost: module SpectralAnalyser failed to initialize: " + ex.Message);
            }

            WCSpectralAnalyserViewModel viewModel = new WCSpectralAnalyserViewModel();
            viewModel.OnNavigatedTo(new NavigationContext());
            Console.ReadLine();
            viewModel.OnNavigatedFrom(new NavigationContext());
            appClosable.Close();
        }
    }
}
