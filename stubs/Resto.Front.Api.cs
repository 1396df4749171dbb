// Plain stand-in for Resto.Front.Api, the iikoFront API that the host program supplies and no registry here serves.
// Only what the plug-in calls. It neither checks nor grants a licence: iikoFront does that before it loads a plug-in.
// Its log writes one line to the console per call.
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static ConsoleLog Log { get; } = new ConsoleLog();
    }

    public class ConsoleLog
    {
        public void Info(string message)
        {
            Console.WriteLine("INFO " + message);
        }

        public void Warn(string message)
        {
            Console.WriteLine("WARN " + message);
        }

        public void Error(string message)
        {
            Console.WriteLine("ERROR " + message);
        }

        public void Error(string message, Exception exception)
        {
            Console.WriteLine("ERROR " + message + " " + exception);
        }
    }
}

namespace Resto.Front.Api.Attributes
{
    public class PluginLicenseModuleIdAttribute : Attribute
    {
        /// <summary>
        /// The id is dropped here, whereas the real attribute keeps it for iikoFront to read.
        /// </summary>
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}
