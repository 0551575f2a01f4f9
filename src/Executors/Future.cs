/*
 * Holds one call's result or exception, which Run sets on a worker thread and the main thread
 * reads after IsDone turns true. isDone is volatile and is written last in Run, so a reader that
 * sees it true also sees the result or the exception.
 */
using System;

namespace Executors
{
    public class Future<T>
    {
        private volatile bool isDone;
        private T result;
        private Exception exception;

        public bool IsDone
        {
            get { return isDone; }
        }

        public void Run(ICallable<T> callable)
        {
            try
            {
                result = callable.Call();
            }
            catch (Exception e)
            {
                exception = e;
            }
            isDone = true;
        }

        // Only once IsDone.
        public T GetResult()
        {
            if (exception != null)
            {
                throw new ExecutionException(exception);
            }
            return result;
        }
    }
}
