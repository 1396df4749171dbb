/*
 * The host constructs EntryPoint, which configures the static Serilog logger, initializes
 * TestPlugin.PluginContext and then starts TestPlugin.Plugin. Run receives a stack that it can
 * fill with disposable subscriptions. Dispose stops the plugin, disposes those subscriptions in
 * reverse order, and only then flushes the logger. A failure in start, stop or any single
 * subscription is written to the host log and does not halt the remaining steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sentry.Serilog;
using Serilog;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog.Events;
using Plugin.Extensions;

namespace Plugin
{
    /// <summary>
    /// Класс плагина, в котором реализован метод <see cref="IDisposable.Dispose"/>. Данный метод вызывается перед выгрузкой плагина.
    /// </summary>
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    sealed public class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Being a stack, it is emptied last-pushed first during Dispose.
        /// </summary>
        readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            // If setup throws, the constructor still returns normally; any step after the failing
            // one, such as Run, is skipped.
            try
            {
                InitializeComponents();
                TestPlugin.Plugin.Run(subscriptions, Consts.ReleaseVersion);
            }
            catch (Exception ex)
            {
                // log errors and continue
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            TestPlugin.PluginContext.Initialize();
        }

        static void InitializeLogger()
        {
            // Each event goes to three sinks: the HTTP endpoint, Sentry and the host log;
            // enrichment keys are the constant names, e.g. ReleaseVersion = "0.5.13".
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty(nameof(Consts.ProjectName), Consts.ProjectName)
                .Enrich.WithProperty(nameof(Consts.SourceName), Consts.SourceName)
                .Enrich.WithProperty(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion)
                .Enrich.WithProperty(nameof(Consts.ReleaseType), Consts.ReleaseType)
                .WriteTo.Http(Consts.ElkUrl)
                .WriteTo.Sentry(o =>
                {
                    o.Dsn = Consts.SentryDsn;
                    o.SendDefaultPii = true;
                    o.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    o.Environment = Consts.ReleaseType;
                    o.Release = Consts.ReleaseVersion;
                    // Only Warning and above reach Sentry as breadcrumbs or events; lower levels
                    // still go to the other two sinks.
                    o.MinimumBreadcrumbLevel = LogEventLevel.Warning;
                    o.MinimumEventLevel = LogEventLevel.Warning;
                    o.DefaultTags.Add(nameof(Consts.ProjectName), Consts.ProjectName);
                    o.DefaultTags.Add(nameof(Consts.SourceName), Consts.SourceName);
                    o.DefaultTags.Add(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion);
                    o.DefaultTags.Add(nameof(Consts.ReleaseType), Consts.ReleaseType);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        #region IDisposable Members
        public void Dispose()
        {
            // do plugin deinitialization here
            try
            {
                TestPlugin.Plugin.Stop();
            }
            catch (Exception ex)
            {
                // log errors and continue
                PluginContext.Log.Error(ex.Message, ex);
            }

            // A subscription whose Dispose throws is logged and the loop moves on, so every
            // remaining subscription is still popped.
            while (subscriptions.Any())
            {
                try
                {
                    var subscription = subscriptions.Pop();
                    subscription.Dispose();
                }
                catch (Exception ex)
                {
                    // log errors and continue
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }
            // Runs after the loop, so Serilog events written while subscriptions are disposed are
            // still delivered; the final message goes straight to the host log.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
        #endregion
    }
}
