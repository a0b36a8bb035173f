/*
 * View subclass with no members, so it behaves exactly like the base View.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    public class DummyView : View
    {
    }
}
