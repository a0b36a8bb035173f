/*
 * View subclass with no members, so it behaves exactly like the base View.
 */
using UnityEngine;

namespace Game.GUI
{
    public class HintsView : View
    {
       
    }
}
