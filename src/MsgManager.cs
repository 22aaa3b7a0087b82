/*
 * Routes named messages to handler delegates registered per name, either at once through
 * SendMessage or later through PostMessage, which queues them until Update drains the queue.
 * Dispatch looks up msg.Name in the shared handler dictionary and calls each handler registered
 * under it.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    public class MsgManager : Singleton<MsgManager>
    {
        /// <summary>
        /// Each name maps to its handlers in registration order; a list stays in the dictionary
        /// even after Unregister empties it.
        /// </summary>
        private Dictionary<string, List<DelegateMsgHandler>> mHandlers = new Dictionary<string, List<DelegateMsgHandler>>();
        private Queue<Message> mQueue = new Queue<Message>();

        public void Register(string name, DelegateMsgHandler handler)
        {
            List<DelegateMsgHandler> list;
            if (!mHandlers.TryGetValue(name, out list))
            {
                list = new List<DelegateMsgHandler>();
                mHandlers[name] = list;
            }
            // Delegate equality compares target and method, so registering the same method on the
            // same object twice stores it once.
            if (!list.Contains(handler))
            {
                list.Add(handler);
            }
        }

        public void Unregister(string name, DelegateMsgHandler handler)
        {
            List<DelegateMsgHandler> list;
            if (mHandlers.TryGetValue(name, out list))
            {
                list.Remove(handler);
            }
        }

        public void SendMessage(Message msg)
        {
            List<DelegateMsgHandler> list;
            if (msg == null || !mHandlers.TryGetValue(msg.Name, out list) || list.Count == 0)
            {
                return;
            }
            // Dispatch walks a snapshot so handlers may register or unregister while it runs; one
            // removed mid-dispatch is skipped by the Contains check, and one added mid-dispatch
            // first hears the next message.
            DelegateMsgHandler[] copy = list.ToArray();
            for (int i = 0; i < copy.Length; i++)
            {
                if (list.Contains(copy[i]))
                {
                    copy[i](msg);
                }
            }
        }

        public void PostMessage(Message msg)
        {
            mQueue.Enqueue(msg);
        }

        public void Update()
        {
            // Only messages queued before this call are sent; posts made by handlers during the
            // loop wait for the next Update. A posted null is dequeued and dropped by
            // SendMessage's null check.
            int count = mQueue.Count;
            while (count-- > 0)
            {
                SendMessage(mQueue.Dequeue());
            }
        }
    }
}
