// Stand-in for ootii's message dispatcher (com.ootii.Messages): named messages to listeners, at once or after a delay.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages
{
    public interface IMessage
    {
        /// <summary>
        /// ootii's IMessage also carries a sender, recipient, filter, delay and handled state; this
        /// stub keeps only Type and Data.
        /// </summary>
        string Type { get; }
        object Data { get; }
    }

    sealed class Message : IMessage
    {
        public string Type { get; set; }
        public object Data { get; set; }
        public float Due;
    }

    public delegate void MessageHandler(IMessage rMessage);

    public static class MessageDispatcher
    {
        static Dictionary<string, List<MessageHandler>> sListeners = new Dictionary<string, List<MessageHandler>>();
        static List<Message> sDelayed;

        /// <summary>rImmediate is kept for the callers' sake: every listener is added and removed at once.</summary>
        public static void AddListener(string rMessageType, MessageHandler rHandler, bool rImmediate = false)
        {
            List<MessageHandler> list;
            if (!sListeners.TryGetValue(rMessageType, out list)) sListeners[rMessageType] = list = new List<MessageHandler>();
            list.Add(rHandler);
        }

        public static void RemoveListener(string rMessageType, MessageHandler rHandler, bool rImmediate = false)
        {
            List<MessageHandler> list;
            if (sListeners.TryGetValue(rMessageType, out list)) list.Remove(rHandler);
        }

        public static void SendMessage(string rType, float rDelay = 0.0f) { SendMessageData(rType, null, rDelay); }

        /// <summary>A delay of 0 reaches the listeners now; a later one on the first frame after Time.time has passed it.</summary>
        public static void SendMessageData(string rType, object rData, float rDelay = 0.0f)
        {
            Message message = new Message { Type = rType, Data = rData, Due = Time.time + rDelay };
            if (rDelay <= 0.0f)
            {
                Dispatch(message);
                return;
            }
            if (sDelayed == null)
            {
                sDelayed = new List<Message>();
                Engine.AfterUpdate += SendDue;
            }
            sDelayed.Add(message);
        }

        static void Dispatch(IMessage rMessage)
        {
            List<MessageHandler> list;
            // A type with no listeners is dropped silently here, whereas ootii's dispatcher raises
            // its MessageNotHandled event.
            if (!sListeners.TryGetValue(rMessage.Type, out list)) return;
            foreach (MessageHandler handler in list.ToArray()) handler(rMessage);
        }

        static void SendDue()
        {
            foreach (Message message in sDelayed.ToArray())
            {
                if (message.Due > Time.time) continue;
                sDelayed.Remove(message);
                try
                {
                    Dispatch(message);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
        }
    }
}
