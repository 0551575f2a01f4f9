/*
 * Holds the success, fail and final callbacks given at construction; each method calls its
 * delegate directly, so calling one that was built from null throws NullReferenceException.
 */
using System;

namespace Businesses
{
    public class NetCallableHandler
    {
        private readonly Action<NetResponse> success;
        private readonly Action fail;
        private readonly Action final;

        public NetCallableHandler(Action<NetResponse> success, Action fail, Action final)
        {
            this.success = success;
            this.fail = fail;
            this.final = final;
        }

        public void SuccessCallback(NetResponse response)
        {
            success(response);
        }

        public void FailCallback()
        {
            fail();
        }

        public void FinalCallback()
        {
            final();
        }
    }
}
