/*
 * Logs the test plug-in's start, with its version, and its stop.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.TestPlugin
{
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string version)
        {
            // The :l format writes the version without quotes, as the tests expect.
            Log.Information("TestPlugin {Version:l} started", version);
        }

        public static void Stop()
        {
            Log.Information("TestPlugin stopping");
        }
    }
}
