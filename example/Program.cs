// Does iikoFront's part: loads the plug-in, then unloads it.
var plugin = new Plugin.EntryPoint();
// Disposing is the unload; the test expects TestPlugin's stop lines from it.
plugin.Dispose();
