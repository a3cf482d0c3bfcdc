/*
 * Routes integer-keyed events to listeners. Each ID maps to one multicast EventCallback:
 * RegisterListener combines delegates into it, RemoveListener subtracts them and drops the key
 * once none remain, and SendEvent invokes the whole chain synchronously with the caller's params
 * array. SendEventAsync defers the same dispatch through CoroutineManager.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace WeltaVel
{
    public class EventManager : Singleton<EventManager>
    {
        public delegate void EventCallback(params object[] dataArray);
        private readonly Dictionary<int, EventCallback> dicCallback = new Dictionary<int, EventCallback>();

        public override void OnRelease()
        {
            var listKeys = new List<int>(dicCallback.Keys);
            for (int i = 0; i < listKeys.Count; i++)
            {
                dicCallback[listKeys[i]] = null;
            }
            dicCallback.Clear();
        }

        public void RegisterListener(int eventID, EventCallback callback)
        {
            if (dicCallback.ContainsKey(eventID))
            {
                dicCallback[eventID] += callback;
            }
            else
            {
                dicCallback[eventID] = callback;
            }
        }

        public void RemoveListener(int eventID, EventCallback callback)
        {
            if (dicCallback.ContainsKey(eventID))
            {
                dicCallback[eventID] -= callback;
                // Subtracting the last delegate yields null. Removing the key at that point means
                // a present key in SendEvent points to a chain that can be called.
                if (dicCallback[eventID] == null)
                {
                    dicCallback.Remove(eventID);
                }
            }
        }

        public void SendEventAsync(int eventID, params object[] dataArray)
        {
            // The closure captures eventID and dataArray. Listeners are looked up when the
            // deferred call runs, not at the time of this call.
            MonoSingleton<CoroutineManager>.Instance.WaitFrameDoAction(() =>
            {
                SendEvent(eventID, dataArray);
            }, 0);
        }

        public void SendEvent(int eventID, params object[] dataArray)
        {
            if (dicCallback.ContainsKey(eventID))
            {
                dicCallback[eventID](dataArray);
            }
        }
    }
}
