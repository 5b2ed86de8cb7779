// Stand-in for the MinoTia tracing library (outside code): the entry and exit tracing that the
// service and translators call, written through System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Reflection;

namespace MinoTia.Tracing
{
    /// <summary>
    /// Writes one trace line when a method is entered and one when it exits, with the elapsed time.
    /// Off unless the IWTrace switch in the application's configuration turns it on.
    /// </summary>
    public static class IWTrace
    {
        static readonly BooleanSwitch traceSwitch = new BooleanSwitch("IWTrace", "Method entry and exit tracing");

        /// <summary>
        /// Whether entries are traced.
        /// </summary>
        public static bool IsEntryEnabled
        {
            get { return traceSwitch.Enabled; }
        }

        /// <summary>
        /// Whether exits are traced.
        /// </summary>
        public static bool IsExitEnabled
        {
            get { return traceSwitch.Enabled; }
        }

        /// <summary>
        /// Traces the entry into a method.
        /// </summary>
        /// <param name="method">The method entered.</param>
        /// <param name="startTime">When it was entered.</param>
        public static void Entry(MethodBase method, DateTime startTime)
        {
            Trace.WriteLine(string.Format("Entry {0}.{1} at {2:o}", method.DeclaringType.FullName, method.Name, startTime));
        }

        /// <summary>
        /// Traces the exit from a method with the time spent in it.
        /// </summary>
        /// <param name="method">The method left.</param>
        /// <param name="endTime">When it was left.</param>
        /// <param name="startTime">When it was entered.</param>
        public static void Exit(MethodBase method, DateTime endTime, DateTime startTime)
        {
            Trace.WriteLine(string.Format("Exit {0}.{1} after {2} ms", method.DeclaringType.FullName, method.Name, (endTime - startTime).TotalMilliseconds));
        }
    }
}
