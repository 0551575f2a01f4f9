/*
 * Runs each submitted call on its own background thread and delivers the outcome on the thread
 * that calls Update, once per frame. Submit pairs the call's Future and handler in a ManagedTask,
 * reused from the pool when one is free, and marks it pending. Update takes out the tasks whose
 * call is done, fires their callbacks and pools them. OnDestroy cancels every task still pending,
 * whether its call has finished or not.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Businesses;

namespace Executors
{
    public class ManagedExecutor : MonoBehaviour
    {
        Stack<ManagedTask> pool = new Stack<ManagedTask>();
        List<ManagedTask> pending = new List<ManagedTask>();

        public void Submit(ICallable<NetResponse> callable, NetCallableHandler handler)
        {
            Future<NetResponse> future = new Future<NetResponse>();
            ManagedTask task;
            if (pool.Count == 0)
            {
                task = new ManagedTask();
                task.Create();
            }
            else
            {
                task = pool.Pop();
                task.New();
            }
            task.Init(callable, future, handler);
            pending.Add(task);
            // A thread of its own, as the call blocks on the network.
            new Thread(() => future.Run(callable)) { IsBackground = true }.Start();
        }

        public void Update()
        {
            // A callback may submit again, so the list is copied first.
            foreach (ManagedTask task in pending.ToArray())
            {
                if (task.IsDone)
                {
                    // Removed before the callback runs, so a callback that throws leaves the task
                    // out of pending and it is not delivered twice.
                    pending.Remove(task);
                    task.CallCallback();
                    GiveBack(task);
                }
            }
        }

        public void OnDestroy()
        {
            foreach (ManagedTask task in pending.ToArray())
            {
                pending.Remove(task);
                task.CancelCallback();
                GiveBack(task);
            }
        }

        void GiveBack(ManagedTask task)
        {
            task.Delete();
            pool.Push(task);
        }
    }
}
