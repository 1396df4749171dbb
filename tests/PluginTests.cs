/*
 * Checks what the plug-in and its IikoSink write to the host's console log, captured by
 * ConsoleOutput. One test loads and unloads an EntryPoint and expects the start line and, at the
 * very end, the stop lines. The other emits four events and expects one console line for each,
 * with an exception appended after its message.
 */
using System;
using System.IO;
using Plugin;
using Plugin.LogEventSinks;
using Serilog.Events;
using Serilog.Parsing;
using Xunit;

// One class, so that the tests that read the console never run at the same time.
public class PluginTests
{
    /// <summary>
    /// Restores the old writer even if the action throws, so later output isn't captured here.
    /// </summary>
    static string ConsoleOutput(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        // Turns platform newlines into \n so the expected strings hold on every OS.
        return output.ToString().Replace(Environment.NewLine, "\n");
    }

    [Fact]
    public void LoadAndUnloadRunAndStopTestPlugin()
    {
        var log = ConsoleOutput(() => new EntryPoint().Dispose());

        Assert.Contains("INFO TestPlugin 0.5.13 started\n", log);
        Assert.EndsWith("INFO TestPlugin stopping\nINFO Plugin stopped.\n", log);
    }

    [Fact]
    public void IikoSinkRoutesEventsByLevel()
    {
        var sink = new IikoSink(null);
        var template = new MessageTemplateParser().Parse("message");
        LogEvent Event(LogEventLevel level, Exception exception = null) =>
            new LogEvent(DateTimeOffset.Now, level, exception, template, Array.Empty<LogEventProperty>());

        var log = ConsoleOutput(() =>
        {
            sink.Emit(Event(LogEventLevel.Error, new Exception("boom")));
            sink.Emit(Event(LogEventLevel.Error));
            sink.Emit(Event(LogEventLevel.Information));
            sink.Emit(Event(LogEventLevel.Fatal));
        });

        Assert.Equal("ERROR message System.Exception: boom\nERROR message\nINFO message\nWARN message\n", log);
    }
}
