/*
 * Holds one generated wish: item, person and priority, settable only within the assembly.
 */
using Game.Settings;

namespace Game.Gameplay
{
    public class Wish
    {
        public ItemSettings Item { get; internal set; }
        public PersonSettings Person { get; internal set; }
        public EWishPriority Priority { get; internal set; }
    }
}
