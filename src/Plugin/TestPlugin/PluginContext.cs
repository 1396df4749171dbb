/*
 * Logs one information line when the test plug-in is initialized.
 */
using Serilog;

namespace Plugin.TestPlugin
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information("TestPlugin initializing");
        }
    }
}
