/*
 * Checks that AttributeManager sums the values of its registered modifiers per attribute type and
 * drops each timed entry once its duration has passed. The test treats a duration of 0 as
 * permanent. Modifier hands the manager a fixed set of AttributeData entries, and Data builds one
 * entry from a type, a value and a duration.
 */
using System.Collections.Generic;
using Game.RPG;
using Xunit;

namespace Game.Tests.Rules
{
    public class AttributeManagerTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets a freshly
        /// initialized manager.
        /// </summary>
        private readonly AttributeManager m_Attributes = new AttributeManager();

        public AttributeManagerTests()
        {
            m_Attributes.Initialize();
        }

        [Fact]
        public void ATimedModifierExpiresAfterItsDurationAndAPermanentOneStays()
        {
            m_Attributes.Register(new Modifier(Data(EAttributeType.MovementSpeed, 0.5f, 2.0f)));
            m_Attributes.Register(new Modifier(Data(EAttributeType.MovementSpeed, 0.25f, 0.0f), Data(EAttributeType.Strength, 1.0f, 1.0f)));
            // The two speed entries add up: 0.5 + 0.25 = 0.75. Strength comes only from the second
            // modifier.
            Assert.Equal(0.75f, m_Attributes.MovementSpeed.Value);
            Assert.Equal(1.0f, m_Attributes.Strength.Value);

            // After one second, the Strength entry, which has a duration of 1, is gone. The 0.5
            // speed entry still has a second left.
            m_Attributes.Update(1.0f);
            Assert.Equal(0.75f, m_Attributes.MovementSpeed.Value);
            Assert.Equal(0.0f, m_Attributes.Strength.Value);

            // At two seconds in total, the 0.5 entry expires and only the permanent 0.25 remains,
            // even after 100 more seconds.
            m_Attributes.Update(1.0f);
            Assert.Equal(0.25f, m_Attributes.MovementSpeed.Value);
            m_Attributes.Update(100.0f);
            Assert.Equal(0.25f, m_Attributes.MovementSpeed.Value);
        }

        [Fact]
        public void UnregisteringEarlyRemovesTheModifierAndItsPendingExpiry()
        {
            var boost = new Modifier(Data(EAttributeType.MovementSpeed, 0.5f, 2.0f));
            m_Attributes.Register(boost);
            m_Attributes.Update(1.0f);

            // Unregistering at one second removes the value at once.
            m_Attributes.Unregister(boost);
            Assert.Equal(0.0f, m_Attributes.MovementSpeed.Value);

            // Registering again restarts the two-second timer. A leftover expiry from the first
            // registration would have dropped the value after one of these 1.5 seconds. Instead,
            // the value falls only when 2.0 seconds have passed.
            m_Attributes.Register(boost);
            m_Attributes.Update(1.5f);
            Assert.Equal(0.5f, m_Attributes.MovementSpeed.Value);
            m_Attributes.Update(0.5f);
            Assert.Equal(0.0f, m_Attributes.MovementSpeed.Value);
        }

        private static AttributeData Data(EAttributeType type, float value, float duration)
        {
            return new AttributeData { Type = type, Value = value, Duration = duration };
        }

        /// <summary>
        /// Appends the same entries on every GetModifiers call.
        /// </summary>
        private sealed class Modifier : IAttributeModifier
        {
            private readonly AttributeData[] m_Data;

            public Modifier(params AttributeData[] data)
            {
                m_Data = data;
            }

            public void GetModifiers(List<AttributeData> list)
            {
                list.AddRange(m_Data);
            }
        }
    }
}
