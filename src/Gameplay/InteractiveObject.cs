using System;
using Game.Attributes;
using Game.Localization;
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Base of every object the player can use. An interaction is refused while the object is
    /// finished, while one of its blockers is unfinished, while the player lacks its activation
    /// item, or while the subclass refuses it (OnCanInteract).
    /// </summary>
    public class InteractiveObject : BaseBehaviour, IGameplayObject, IHintItem
    {
        /// <summary>
        /// What refuses an interaction; the HUD picks its hint by it.
        /// </summary>
        public enum EBlockingType
        {
            Nothing,
            Attempts,
            ActivationItems,
            WaitingForWinish,
            OtherObjects
        }

        [Serializable]
        public class BlockersData
        {
            /// <summary>
            /// Objects that must be finished before this one can be used.
            /// </summary>
            public InteractiveObject[] Objects;
        }

        #region Serialized Fields

        [Header("Interactive Object")]
        [LocalizeID]
        [SerializeField] private int m_NameID;
        [SerializeField] private Sprite m_Icon;
        [SerializeField] private bool m_ShowInteraction = true;
        /// <summary>
        /// The point the sensor measures the distance to; the object itself when not set.
        /// </summary>
        [SerializeField] private Transform m_ScanPoint;
        /// <summary>
        /// Zero or less uses the global scan distance from the game settings.
        /// </summary>
        [SerializeField] private float m_ScanDistance;
        [SettingsID(typeof(InventoryItemSettings))]
        [SerializeField] private string m_ActivationItemID;
        [LocalizeID]
        [SerializeField] private int m_ActivationTextID;
        [SerializeField] private bool m_FinishAfterActivation;
        /// <summary>
        /// How many times the object can be used; zero or less means without limit.
        /// </summary>
        [SerializeField] private int m_Attempts;
        [SerializeField] private BlockersData m_Blockers = new BlockersData();
        /// <summary>
        /// Items that cannot be taken until this object is finished.
        /// </summary>
        [SettingsID(typeof(ItemSettings))]
        [SerializeField] private string[] m_BlockedItems;

        #endregion

        protected bool m_IsInitialized;

        private int m_AttemptCount;

        #region Properties

        public GameplayDirector GameplayDirector { get; private set; }
        public bool IsInitialized { get { return m_IsInitialized; } }
        public bool IsFinished { get; private set; }

        public bool ShowInteraction { get { return m_ShowInteraction && !IsFinished; } }
        public Vector3 ScanPosition { get { return m_ScanPoint != null ? m_ScanPoint.position : Position; } }
        public float ScanDistance { get { return m_ScanDistance; } }

        public string ActivationItemID { get { return m_ActivationItemID; } }
        public string ActivationText { get { return GetText(m_ActivationTextID); } }
        public bool FinishAfterActivation { get { return m_FinishAfterActivation; } }
        public BlockersData BlockersInfo { get { return m_Blockers; } }

        public string ItemName { get { return GetText(m_NameID); } }
        public Sprite Icon { get { return m_Icon; } }

        protected AudioSource Audio { get; private set; }

        int IHintItem.LabelID { get { return m_NameID; } }
        string IHintItem.Label { get { return GetHintText(); } }

        #endregion

        /// <summary>
        /// Runs the interaction when nothing blocks it and answers whether it ran.
        /// </summary>
        public bool Interact(Agent agent)
        {
            if (GetBlockingType(agent) != EBlockingType.Nothing)
            {
                return false;
            }

            Activate(agent);
            return true;
        }

        /// <summary>
        /// Interaction ordered by an NPC script: only a finished object refuses it.
        /// </summary>
        public void RemoteInteraction(Agent agent)
        {
            if (IsFinished)
            {
                return;
            }

            Activate(agent);
        }

        public bool IsBlockingItem(ItemSettings item)
        {
            return !IsFinished && m_BlockedItems.Contains(item.ID);
        }

        /// <summary>
        /// The block the player meets.
        /// </summary>
        public EBlockingType GetBlockingType()
        {
            return GetBlockingType(GameplayDirector.Player);
        }

        #region Hooks

        protected virtual void OnInitialized()
        {
        }

        protected virtual void OnDeinitialized()
        {
        }

        protected virtual void OnInteraction(Agent agent)
        {
        }

        protected virtual bool OnCanInteract(Agent agent)
        {
            return true;
        }

        /// <summary>
        /// The hint's label. Empty makes the hint show the object's name.
        /// </summary>
        protected virtual string GetHintText()
        {
            return string.Empty;
        }

        #endregion

        #region IGameplayObject

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            GameplayDirector = director;
            Audio = GetComponent<AudioSource>();

            OnInitialized();
            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
            m_IsInitialized = false;
            OnDeinitialized();
        }

        /// <summary>
        /// Used and finished objects stay so after the player is caught.
        /// </summary>
        void IGameplayObject.Reset()
        {
        }

        #endregion

        private EBlockingType GetBlockingType(Agent agent)
        {
            if (IsFinished)
            {
                return EBlockingType.Attempts;
            }

            InteractiveObject[] blockers = m_Blockers.Objects;
            for (int i = 0; i < blockers.SafeLength(); i++)
            {
                if (blockers[i] != null && !blockers[i].IsFinished)
                {
                    return EBlockingType.OtherObjects;
                }
            }

            if (!m_ActivationItemID.IsNullOrEmpty())
            {
                Player player = agent as Player;
                if (player == null || !player.HasInventoryItem(m_ActivationItemID))
                {
                    return EBlockingType.ActivationItems;
                }
            }

            if (!OnCanInteract(agent))
            {
                return EBlockingType.WaitingForWinish;
            }

            return EBlockingType.Nothing;
        }

        private void Activate(Agent agent)
        {
            OnInteraction(agent);

            m_AttemptCount++;
            IsFinished = m_FinishAfterActivation || (m_Attempts > 0 && m_AttemptCount >= m_Attempts);

            Messages.Send(MessageID.InteractiveObject.Activated, this, agent);
        }

        private static string GetText(int textID)
        {
            return textID != 0 ? LocalizationManager.GetText(textID) : string.Empty;
        }
    }
}
