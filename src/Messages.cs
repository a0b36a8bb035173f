/*
 * Process-wide publish and subscribe bus keyed by message ID strings. Subscribe registers a
 * listener and callback under an ID, creating the entry on first use. Send calls each callback
 * registered for that ID with the sender and an optional parameter, and Unsubscribe removes a
 * matching pair. Before Initialize and after Deinitialize, every call returns without effect.
 * Calling Initialize again replaces the instance and discards every subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class Messages
    {
        private static Messages m_Instance = null;

        #region Private_Variables

        /*Private variables*/
        private List<MessageData>   m_MessageData;

        #endregion

        #region Constructors

        private Messages()
        {
            m_MessageData = new List<MessageData>(128);
        }

        #endregion

        #region Static_Methods

        /* Methods */
        public static void Initialize()
        {
            m_Instance = new Messages();
        }

        public static void Send(string messageID, object sender, object param = null)
        {
            if (m_Instance == null)
            {
                return;
            }

            // Lookup is a linear scan over every ID entry, so its cost grows with the number of
            // distinct IDs subscribed. Entries stay even after their last subscriber leaves.
            MessageData data = m_Instance.GetMessageData(messageID);

            if (data == null)
            {
                return;
            }

            // A copy, so a subscriber that unsubscribes while the message is sent skips no other;
            // one that has unsubscribed hears nothing more.
            ReceiverData[] receivers = data.Subscribers.ToArray();
            for (int r = 0; r < receivers.Length; r++)
            {
                if (data.Subscribers.Contains(receivers[r]))
                {
                    // A callback that throws ends the loop, so the subscribers after it miss this
                    // message.
                    receivers[r].Callback(sender, param);
                }
            }
        }

        public static void Subscribe(string messageID, object listener, Action<object, object> onMessageReceived)
        {
            if (m_Instance == null)
            {
                return;
            }

            MessageData data = m_Instance.GetMessageData(messageID);

            // An ID's entry is created lazily by its first subscriber, so Send for an ID nobody
            // has subscribed to finds no entry and returns.
            if (data == null)
            {
                data = new MessageData();
                data.MessageID = messageID;
                m_Instance.m_MessageData.Add(data);
            }

            // Duplicates are not checked. Subscribing the same listener and callback twice makes
            // Send call it twice, and one Unsubscribe removes only one of the two.
            data.Add(listener, onMessageReceived);
        }

        public static void Unsubscribe(string messageID, object subscriber, Action<object, object> onMessageReceived)
        {
            if (m_Instance == null)
            {
                return;
            }

            MessageData data = m_Instance.GetMessageData(messageID);

            if (data == null)
            {
                return;
            }

            data.Remove(subscriber, onMessageReceived);
        }

        public static void Deinitialize()
        {
            if (m_Instance == null)
            {
                return;
            }

            if (m_Instance.m_MessageData == null)
            {
                return;
            }

            m_Instance.m_MessageData.Clear();
            m_Instance = null;
        }

        #endregion

        #region Private_Methods

        /*Private methods*/
        private MessageData GetMessageData(string messageID)
        {
            for (int i = 0; i < m_MessageData.Count; i++)
            {
                MessageData messageData = m_MessageData[i];

                if (messageData.MessageID == messageID)
                {
                    return messageData;
                }
            }

            return null;
        }

        #endregion

        private class MessageData
        {
            public string                   MessageID;
            public List<ReceiverData>       Subscribers = new List<ReceiverData>();

            public void Add(object subscriber, Action<object, object> callback)
            {
                Subscribers.Add(new ReceiverData(subscriber, callback));
            }

            public void Remove(object subscriber, Action<object, object> callback)
            {
                // Delegate equality compares target and method, so unsubscribing with a new
                // delegate for the same instance method still matches. The receiver is compared by
                // reference.
                ReceiverData receiverData = Subscribers.Find(obj => obj.Receiver == subscriber && callback == obj.Callback);

                if (receiverData == null)
                {
                    return;
                }

                Subscribers.Remove(receiverData);
            }
        }

        private class ReceiverData
        {
            public object   Receiver;
            public Action<object, object> Callback;

            public ReceiverData(object receiver, Action<object, object> callback)
            {
                Receiver = receiver;
                Callback = callback;
            }
        }
    }
}
