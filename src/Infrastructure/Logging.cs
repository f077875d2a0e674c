using System;

namespace Brilerel.Infrastructure
{
    public static class Logging
    {
        /// <summary>
        /// Writes one timestamped line to standard error.
        /// </summary>
        public static void Info(string message)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message);
        }
    }
}
