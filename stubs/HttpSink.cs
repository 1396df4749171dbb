// Small working replacement for Serilog.Sinks.Http, which the registry here does not serve:
// posts the events in batches to a URL as a JSON array, one object per event written by Serilog's JsonFormatter.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;

namespace Serilog
{
    public static class HttpSinkExtensions
    {
        public static LoggerConfiguration Http(this LoggerSinkConfiguration loggerConfiguration, string requestUri)
        {
            // Only the URL can be set here, and batching uses Serilog's default options; the
            // public sink also takes a queue limit, batch formatter, text formatter, HTTP client
            // and more.
            return loggerConfiguration.Sink(new HttpSink(requestUri), new BatchingOptions());
        }
    }

    public class HttpSink : IBatchedLogEventSink
    {
        static readonly HttpClient Client = new HttpClient();
        readonly JsonFormatter _formatter = new JsonFormatter(closingDelimiter: "");
        readonly string _requestUri;

        public HttpSink(string requestUri)
        {
            _requestUri = requestUri;
        }

        public async Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
        {
            var json = new StringWriter();
            var delimiter = "[";
            foreach (var logEvent in batch)
            {
                json.Write(delimiter);
                _formatter.Format(logEvent, json);
                delimiter = ",";
            }
            json.Write("]");
            var content = new StringContent(json.ToString(), Encoding.UTF8, "application/json");
            var response = await Client.PostAsync(_requestUri, content);
            response.EnsureSuccessStatusCode();
        }

        public Task OnEmptyBatchAsync()
        {
            return Task.CompletedTask;
        }
    }
}
