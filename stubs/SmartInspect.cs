// Stand-in for Gurock.SmartInspect, the logging library, which no registry here serves.
// Only what the project calls: SiAuto.Main.LogException writes the exception to the trace.
using System;
using System.Diagnostics;

namespace Gurock.SmartInspect
{
    public static class SiAuto
    {
        public static readonly Session Main = new Session();
    }

    public class Session
    {
        public void LogException(Exception exception)
        {
            Trace.WriteLine(exception.ToString(), "Exception");
        }
    }
}
