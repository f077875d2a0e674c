using Atheros.Toolkit;

namespace Brilerel.Infrastructure
{
    /// <summary>
    /// The application's closing notice; the shell implements and registers it.
    /// </summary>
    public interface IAppClosable : IClosable
    {
    }
}
