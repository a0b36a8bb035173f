/*
 * View subclass with no members, so it behaves exactly like the base View.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Gameplay;

namespace Game.GUI
{
    public class GameFailedView : View
    {
    }
}
