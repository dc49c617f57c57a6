// Stand-in for the Steam client API (Steamworks): SteamAPI start, shutdown and call-result delivery.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        // Host side (no part of Steam's API). Steam is not running here: Init answers false unless a
        // test's own call has set the stand-in running.
        public static bool running;

        // True from a successful Init until Shutdown; the other calls need it.
        internal static bool initialized;

        static ulong lastCall;
        static readonly Dictionary<ulong, object> finished = new Dictionary<ulong, object>();
        static readonly List<(ulong call, Action<object> deliver)> waiting = new List<(ulong, Action<object>)>();

        // Host side: back to Steam not running, nothing stored, no calls pending.
        public static void Reset()
        {
            running = false;
            initialized = false;
            lastCall = 0;
            finished.Clear();
            waiting.Clear();
            SteamClient.warningHook = null;
            SteamUserStats.Clear();
        }

        // A relaunch check: any real id relaunches the game through Steam (true); the invalid id,
        // which a game without an assigned id passes, does not.
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
        {
            return unOwnAppID != AppId_t.Invalid;
        }

        public static bool Init()
        {
            initialized = running;
            return initialized;
        }

        public static void Shutdown()
        {
            initialized = false;
        }

        // Delivers the finished calls whose results are awaited. Calls made by a handler are
        // delivered on a later RunCallbacks.
        public static void RunCallbacks()
        {
            if (!initialized)
                return;
            foreach (var w in waiting.ToArray())
            {
                if (finished.Remove(w.call, out object result))
                {
                    waiting.Remove(w);
                    w.deliver(result);
                }
            }
        }

        // A call that the stand-in finishes at once; its result waits for RunCallbacks.
        internal static SteamAPICall_t Finish(object result)
        {
            finished[++lastCall] = result;
            return new SteamAPICall_t(lastCall);
        }

        internal static void Await(SteamAPICall_t call, Action<object> deliver)
        {
            if (call.m_SteamAPICall != 0)
                waiting.Add((call.m_SteamAPICall, deliver));
        }
    }
}
