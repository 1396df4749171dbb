// Small working replacement for Sentry.Serilog, which the registry here does not serve:
// a Serilog sink that hands warnings and errors on to the Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        /// <summary>
        /// Both minimums default to Verbose here, so with unset options every log event goes to
        /// Sentry as an event; Sentry.Serilog defaults them to Error for events and Information for
        /// breadcrumbs.
        /// </summary>
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }

        public LogEventLevel MinimumEventLevel { get; set; }
    }

    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }

    public class SentrySink : ILogEventSink, IDisposable
    {
        readonly SentrySerilogOptions _options;
        readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            _options = options;
            _sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception)
                {
                    Message = message,
                    Level = ToSentryLevel(logEvent.Level)
                });
            }
            else if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
            {
                var level = ToSentryLevel(logEvent.Level).ToString();
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)Enum.Parse(typeof(BreadcrumbLevel), level));
            }
        }

        public void Dispose()
        {
            _sdk.Dispose();
        }

        static SentryLevel ToSentryLevel(LogEventLevel level)
        {
            return level == LogEventLevel.Fatal ? SentryLevel.Fatal
                : level == LogEventLevel.Error ? SentryLevel.Error
                : level == LogEventLevel.Warning ? SentryLevel.Warning
                : level == LogEventLevel.Information ? SentryLevel.Info
                : SentryLevel.Debug;
        }
    }
}
