/*
 * Wraps an exception thrown by a call, keeping it as InnerException and in delayedException.
 */
using System;

namespace Executors
{
    public class ExecutionException : Exception
    {
        public readonly Exception delayedException;

        public ExecutionException(Exception delayedException) : base("The call threw", delayedException)
        {
            this.delayedException = delayedException;
        }
    }
}
