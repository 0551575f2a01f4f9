/*
 * Holds a network callable, its future and a handler in a poolable object so a finished result can
 * later be delivered to that handler. Init sets the three references, New and Delete clear them,
 * and Create assigns a fresh uid. IsDone and CallCallback read the future and handler, so Init
 * must come first.
 */
using System;
using UnityEngine;
using CSharpSocket.Scripts.LocalNotificationPlugin;
using Businesses;


namespace Executors
{
    public class ManagedTask : IPoolable
    {
        ICallable<NetResponse> callable = null;
        Future<NetResponse> future = null;
        NetCallableHandler handler = null;

        /// <summary>
        /// Only Create assigns this, and New and Delete leave it as is.
        /// </summary>
        string uid;

        public ManagedTask() {
        
        }

        public void Init(ICallable<NetResponse> callable, Future<NetResponse> future, NetCallableHandler handler)
        {
            this.callable = callable;
            this.future = future;
            this.handler = handler;
        }

        public void Create()
        {
            uid = PlatformUtility.GenerateGUID();
        }

        public void New()
        {
            callable = null;
            future = null;
            handler = null;
        }

        public void Delete()
        {
            callable = null;
            future = null;
            handler = null;
        }

        public bool IsDone {
            get {
                return future.IsDone;
            }
        }

        public void CallCallback() 
        {
            // An ExecutionException from GetResult leads to FailCallback, while any other
            // exception, including one thrown by SuccessCallback, leads to FinalCallback instead.
            try {
                this.handler.SuccessCallback(this.future.GetResult());
            } catch (ExecutionException e) {
                Debug.Log("<color=#d04545>[ManagedTask] ExecutionException: </color>" + e.delayedException);
                this.handler.FailCallback();
            } catch (Exception e) {
                Debug.Log("<color=#d04545>[ManagedTask] Exception: </color>" + e);
                this.handler.FinalCallback();
            }
        }

        public void CancelCallback()
        {
            // Cancellation is reported as a failure, and if FailCallback throws, FinalCallback
            // runs instead.
            try {
                this.handler.FailCallback();
            } catch (Exception e) {
                Debug.Log("<color=#d04545>[ManagedTask] Exception: </color>" + e);
                this.handler.FinalCallback();
            }
        }
    }

}
