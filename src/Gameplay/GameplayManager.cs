/*
 * Base for gameplay managers. Initialize stores the director before calling the OnInitialize hook,
 * so overrides can already use GameplayDirector, and it sets IsInitialized only after the hook
 * returns.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public abstract class GameplayManager : BaseBehaviour
    {
        protected GameplayDirector  GameplayDirector { get; private set; } = null;
        protected bool              IsInitialized { get; private set; } = false;

        virtual protected void OnInitialize(GameplayDirector director)
        {}

        public void Initialize(GameplayDirector director)
        {
            GameplayDirector = director;
            OnInitialize(director);
            IsInitialized = true;
        }
    }
}
