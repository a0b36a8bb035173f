/*
 * Message ID strings for the Messages bus, grouped in nested static classes by subject. Each ID is
 * its group's Root plus a dotted suffix, so Player.ItemTaken is player.item.taken. Messages
 * matches IDs by string equality, so it is the text, not the field, that links senders to
 * subscribers.
 */
using UnityEngine;

namespace Game
{
    public static class MessageID
    {
        #region Player
        
        public static class Player
        {
            /// <summary>
            /// Static readonly fields initialize in declaration order, so Root must stay above the
            /// fields built from it. Moved below them, Root would still be null when they are
            /// built, and Spawned would read just .spawned.
            /// </summary>
            public static readonly string Root = "player";

            /// <summary>
            /// Player.Spawned and Enemy.Spawned share a suffix but have different roots, so
            /// subscribers to one never receive the other.
            /// </summary>
            public static readonly string Spawned           = Root + ".spawned";
            public static readonly string Respawned         = Root + ".respawned";
            public static readonly string Paralyzed         = Root + ".paralyzed";
            public static readonly string Catched           = Root + ".catched";
            public static readonly string Despawned         = Root + ".despawned";

            public static readonly string ItemTaken         = Root + ".item.taken";
            public static readonly string ItemDropped       = Root + ".item.dropped";
            /// <summary>
            /// This ID is player.inventory.item.taken, a different string from ItemTaken's
            /// player.item.taken, so the two reach separate subscribers.
            /// </summary>
            public static readonly string InventoryItemTaken = Root + ".inventory.item.taken";
            public static readonly string Busted = Root + ".busted";

        }

        #endregion

        #region HUD

        public static class HUD
        {
            public static readonly string Root = "hud";

            public static readonly string PauseMenuRequest  = Root + ".pausemenu.request";
            public static readonly string DropItemRequest   = Root + ".dropitem.request";
        }

        #endregion

        #region Weapon

        public static class Weapon
        {
            public static readonly string Root = "weapon";

            public static readonly string Armed     = Root + ".armed";
            public static readonly string Disarmed  = Root + ".disarmed";
        }

        #endregion

        #region Enemy
        public static class Enemy
        {
            public static readonly string Root = "enemy";

            public static readonly string Spawned           = Root + ".spawned";
            public static readonly string Despawned         = Root + ".despaned";

            public static readonly string Attack            = Root + ".attack";
            public static readonly string KnockedDown       = Root + ".koncked.down";
            public static readonly string Reanimated        = Root + ".reanimated";
        }

        #endregion

        #region Game

        /// <summary>
        /// Inside MessageID, the simple name Game refers to this nested class and hides the Game
        /// namespace. Code in here that needs the namespace must write global::Game.
        /// </summary>
        public static class Game
        {
            public static readonly string Root = "game";

            public static readonly string Finished  = Root + ".finished";
            public static readonly string Failed    = Root + ".failed";

            public static readonly string Message   = Root + ".message";
        }

        #endregion

        #region HidingPlace

        public static class HidingPlace
        {
            /// <summary>
            /// IDs are compared case-sensitively, so these begin with hidingPlace and a subscriber
            /// to hidingplace.enter would receive nothing.
            /// </summary>
            public static readonly string Root = "hidingPlace";

            public static readonly string AreaEnter     = Root + ".area.enter";
            public static readonly string AreaLeave     = Root + ".area.leave";

            /// <summary>
            /// HidingPlace.Enter and InteractiveObject.Enter both end in .enter but stay distinct
            /// through their roots.
            /// </summary>
            public static readonly string Enter         = Root + ".enter";
            public static readonly string Leave         = Root + ".leave";
        }

        #endregion

        #region Interactive

        public static class InteractiveObject
        {
            public static readonly string Root = "interactiveObject";

            public static readonly string Enter         = Root + ".enter";
            public static readonly string Leave         = Root + ".leave";
            public static readonly string Activated     = Root + ".activated";
        }

        #endregion

        #region Pickup

        public static class Pickup
        {
            public static readonly string Root = "pickup";

            public static readonly string Enter     = Root + ".enter";
            public static readonly string Leave     = Root + ".leave";
            public static readonly string Collected = Root + ".collected";
        }

        #endregion

        #region Noise

        public static class Noise
        {
            public static readonly string Root = "noise";

            public static readonly string Appeared = Root + ".appeared";
        }

        #endregion

        #region Traps

        public static class Trap
        {
            public static readonly string Root = "trap";

            public static readonly string Triggered = Root + ".triggered";
        }

        #endregion

        #region Options

        public static class Options
        {
            public static readonly string Root = "options";

            public static readonly string LookSensitivityChanged = Root + ".look.sensitivity.changed";
        }

        #endregion

        #region Wishlist

        public static class Wishlist
        {
            public static readonly string Root = "wishlist";

            /// <summary>
            /// Being static readonly, these fields cannot be reassigned after their class is
            /// initialized, so an ID cannot change at run time.
            /// </summary>
            public static readonly string Generated = Root + ".generated";
        }

        #endregion

        #region Security

        public static class Security
        {
            public static readonly string Root = "security";

            public static readonly string Deactivated = Root + ".deactivated";
        }

        #endregion
    }
}
