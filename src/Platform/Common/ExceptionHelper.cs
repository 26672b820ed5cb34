using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace IS.DaldeNia.Platform.Common
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// The messages of the exception and of its inner exceptions, one a line.
        /// </summary>
        public static string GetFullMessage(Exception exception)
        {
            return exception.InnerException == null
                ? exception.Message
                : exception.Message + Environment.NewLine + GetFullMessage(exception.InnerException);
        }

        /// <summary>
        /// The name of the method that calls this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethodName()
        {
            return new StackFrame(1).GetMethod()?.Name;
        }
    }
}
