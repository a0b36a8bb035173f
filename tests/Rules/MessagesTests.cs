/*
 * Tests the static Messages hub, which the constructor initializes and Dispose deinitializes for
 * every test. Listener returns a callback that asserts the test object is the sender and records
 * its name with the data. Subscriptions are keyed by message ID, owner object and callback.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests.Rules
{
    public class MessagesTests : IDisposable
    {
        private const string ID = "test.message";
        private readonly List<string> m_Received = new List<string>();

        public MessagesTests()
        {
            Messages.Initialize();
        }

        public void Dispose()
        {
            Messages.Deinitialize();
        }

        [Fact]
        public void ASubscriberHearsItsMessageUntilItUnsubscribesThatCallback()
        {
            object first = new object(), second = new object();
            Action<object, object> heard = Listener("heard"), other = Listener("other");
            // The same callback under two owners is heard twice, the second callback of the first
            // owner is heard once, and the other ID is not heard. Calls come in subscription
            // order.
            Messages.Subscribe(ID, first, heard);
            Messages.Subscribe(ID, first, other);
            Messages.Subscribe(ID, second, heard);
            Messages.Subscribe("test.another", first, Listener("another"));

            Messages.Send(ID, this, 7);
            Assert.Equal(new[] { "heard 7", "other 7", "heard 7" }, m_Received);

            m_Received.Clear();
            // Only the first owner's heard callback is removed. Unsubscribing with an owner that
            // never subscribed removes nothing.
            Messages.Unsubscribe(ID, first, heard);
            Messages.Unsubscribe(ID, new object(), other);
            Messages.Send(ID, this, 8);
            Assert.Equal(new[] { "other 8", "heard 8" }, m_Received);
        }

        [Fact]
        public void ASubscriberThatUnsubscribesWhileHearingMakesNoOtherMissTheMessage()
        {
            // The variable is declared first so the lambda can refer to itself when it
            // unsubscribes.
            Action<object, object> once = null;
            once = (sender, data) =>
            {
                m_Received.Add("once");
                Messages.Unsubscribe(ID, this, once);
            };
            Messages.Subscribe(ID, this, once);
            Messages.Subscribe(ID, this, Listener("next"));

            Messages.Send(ID, this, 1);
            Messages.Send(ID, this, 2);

            // The next listener still hears message 1 although once is removed during that send,
            // and once does not hear message 2.
            Assert.Equal(new[] { "once", "next 1", "next 2" }, m_Received);
        }

        [Fact]
        public void AfterDeinitializeNothingIsSent()
        {
            Messages.Subscribe(ID, this, Listener("before"));
            // Dispose deinitializes again afterwards, so a second Deinitialize must be accepted.
            Messages.Deinitialize();

            Messages.Send(ID, this, 1);

            Assert.Empty(m_Received);
        }

        private Action<object, object> Listener(string name)
        {
            return (sender, data) =>
            {
                Assert.Same(this, sender);
                m_Received.Add(name + " " + data);
            };
        }
    }
}
