/*
 * Compile-time settings for the plugin: its license module id, the logging endpoints, and the
 * project and release values tagged onto every log event.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;

        public const string SentryDsn = "https://<sentry-public-key>@sentry.example/0";
        public const string ElkUrl = "https://logs.example";
        public const string ReleaseVersion = "0.5.13";
        /// <summary>
        /// Also used as the Sentry environment name.
        /// </summary>
        public const string ReleaseType = "dev";

        public const string ProjectName = "iiko-sdk-v7";
        public const string SourceName = "plugin";
        public const string PluginName = "TestPlugin";
    }
}
