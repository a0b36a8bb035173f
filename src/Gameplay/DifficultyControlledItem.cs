using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Keeps its object active only on the listed difficulties. The director applies it when it
    /// initializes the gameplay objects.
    /// </summary>
    public class DifficultyControlledItem : BaseBehaviour, IGameplayObject
    {
        [SerializeField]
        private EDifficulty[] m_Difficulties;

        private GameplayDirector m_Director;
        private bool m_IsInitialized;

        bool IGameplayObject.IsInitialized { get { return m_IsInitialized; } }

        GameplayDirector IGameplayObject.GameplayDirector { get { return m_Director; } }

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;

            SetActive(m_Difficulties.Contains(director.Difficulty.Type));
            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Reset()
        {
        }
    }
}
