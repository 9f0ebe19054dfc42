using System;
using System.Diagnostics;

namespace JalvoRio.ErrorHandler
{
    /// <summary>
    /// Where unexpected exceptions end up: they are traced (reporting them to a service is not part of
    /// this version).
    /// </summary>
    public static class PEExceptionHandler
    {
        public static void HandleUnexpectedException(Exception exception, object context)
        {
            Trace.TraceError("Unexpected exception{0}: {1}", context == null ? "" : " in " + context, exception);
        }
    }
}
