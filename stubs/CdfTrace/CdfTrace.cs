// Stand-in for the tracing library that LaunchProgressNotification uses. It writes each trace line
// through System.Diagnostics.Trace, so any trace listener of the host process receives it.
using System;

namespace CdfTrace
{
    public enum Category
    {
        Error,
        Debug,
        Trace
    }

    public enum SeverityLevel
    {
        Information
    }

    public class CdfTrace
    {
        private readonly string moduleName;

        public CdfTrace(Guid providerGuid, string moduleName)
        {
            this.moduleName = moduleName;
        }

        public bool Enabled
        {
            get
            {
                return System.Diagnostics.Trace.Listeners.Count > 0;
            }
        }

        public void Trace(Category category, SeverityLevel severity, string message)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} [{1}/{2}] {3}", moduleName, category, severity, message));
        }
    }
}
