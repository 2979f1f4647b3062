using System;
using System.Diagnostics;
using System.IO;

namespace FirmwareUpdater
{
    /// <summary>
    /// Writes each trace event as one line, with its date and time, to the log file. The file is
    /// opened for each line, so every line is on disk once it is written.
    /// </summary>
    public class MyTraceListener : TraceListener
    {
        readonly string _path;

        public MyTraceListener(string path)
        {
            _path = path;
        }

        public override void Write(string message)
        {
            File.AppendAllText(_path, message);
        }

        public override void WriteLine(string message)
        {
            Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            WriteLine(message);
        }
    }
}
