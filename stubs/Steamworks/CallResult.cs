// Stand-in for the Steam client API (Steamworks): CallResult, which hands one asynchronous call's result to a handler.
using System;

namespace Steamworks
{
    public sealed class CallResult<T>
    {
        readonly Action<T, bool> handler;
        SteamAPICall_t call;

        CallResult(Action<T, bool> handler)
        {
            this.handler = handler;
        }

        public static CallResult<T> Create(Action<T, bool> func)
        {
            return new CallResult<T>(func);
        }

        // Waits for the given call instead of any earlier one; its result reaches the handler on
        // SteamAPI.RunCallbacks (bIOFailure is always false here).
        public void Set(SteamAPICall_t hAPICall)
        {
            call = hAPICall;
            SteamAPI.Await(hAPICall, result =>
            {
                if (call != hAPICall)
                    return;
                call = default;
                handler((T)result, false);
            });
        }
    }
}
