// Stand-in for the maker's common library Evrefen.Common, which no registry serves: only the
// members that ID3Lib calls, written from those calls.
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Evrefen.Common
{
    /// <summary>
    /// Writes level, message and exception to System.Diagnostics.Trace, under the sender's type.
    /// </summary>
    public static class Trace
    {
        public static void WriteLine(object sender, TraceLevel level, Exception exception)
        {
            WriteLine(sender, level, exception, exception?.Message);
        }

        public static void WriteLine(object sender, TraceLevel level, string message)
        {
            WriteLine(sender, level, null, message);
        }

        public static void WriteLine(object sender, TraceLevel level, Exception exception, string message)
        {
            var text = exception == null ? $"{level}: {message}" : $"{level}: {message}{Environment.NewLine}{exception}";
            System.Diagnostics.Trace.WriteLine(text, sender?.GetType().FullName);
        }
    }

    /// <summary>
    /// An application frame: the Form that its parts are hosted in.
    /// </summary>
    public interface IFrameBase
    {
        Form Form { get; }
    }
}
