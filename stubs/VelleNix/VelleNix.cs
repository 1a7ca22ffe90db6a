// Stand-in for the maker's device library VelleNix: debug output and exception triage.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace VelleNix
{
    public static class DebugOut
    {
        public static void WriteLine(string text)
        {
            Trace.WriteLine(text);
        }

        public static void WriteLine(string category, string text)
        {
            Trace.WriteLine(text, category);
        }
    }

    public static class Utils
    {
        /// <summary>
        /// True for the exceptions a program must not swallow.
        /// </summary>
        public static bool IsCriticalException(Exception ex)
        {
            return ex is OutOfMemoryException || ex is StackOverflowException || ex is ThreadAbortException
                || ex is AccessViolationException || ex is SEHException;
        }
    }
}
