using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.GUI
{
    /// <summary>
    /// Selectable item of one difficulty; a tap selects it in the EventSystem and calls Selected.
    /// </summary>
    public class DifficultyItem : Selectable, IPointerClickHandler
    {
        [SerializeField]
        EDifficulty m_Difficulty;

        public Action<DifficultyItem> Selected;

        public EDifficulty Difficulty
        {
            get { return m_Difficulty; }
        }

        public bool IsSelected
        {
            get { return EventSystem.current.currentSelectedGameObject == gameObject; }
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Select();
            Selected.SafeInvoke(this);
        }
    }
}
