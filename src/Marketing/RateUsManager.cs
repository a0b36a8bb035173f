/*
 * Decides when to ask the player to rate the game, using values stored in UserSettings. The prompt
 * is due once the attempt count reaches a stored limit. Rating marks the state Completed and opens
 * this app's store page, and postponing stores a new limit taken from game settings.
 * CheckRateUsState reads false whenever the game is rated, whatever the flag holds.
 */
using Game.Settings;
using UnityEngine;

namespace Game.Marketing
{
    public static class RateUsManager
    {
        private static bool m_CheckRateUsState = false;
        public static bool CheckRateUsState { get
            {
                return !GetIsRated() && m_CheckRateUsState;
            }
            set
            {
                m_CheckRateUsState = value;
            }
        }

        #region Constants

        private const string ANDROID_RATE_US_LINK = "market://details?id={0}";

        #endregion
        #region Public_Methods

        public static void RateUs()
        {
            UserSettings.SetRateUsState(UserSettings.ERateUsState.Completed);
            Application.OpenURL(ANDROID_RATE_US_LINK.FormatWith(Application.identifier));
        }

        public static void Postpone()
        {
            // The limit is set to PostponeBy itself, not added to the current attempt count, and
            // GetIsRateUsTime compares the attempt count against it directly.
            UserSettings.SetRateUsAttemptsLimit(SettingsManager.Instance.GameSettings.RateUs.PostponeBy);
        }

        public static bool GetIsRated()
        {
            UserSettings.ERateUsState state = UserSettings.GetRateUsState();
            return state == UserSettings.ERateUsState.Completed;
        }

        public static bool GetIsRateUsTime()
        {
            if (GetIsRated())
            {
                return false;
            }

            int attemptsLimit= GetRateUsAttemptsLimit();
            int attemptsCurrent = UserSettings.GetAttempts();

            return attemptsCurrent >= attemptsLimit;
        }

        #endregion
        #region Private_Methods

        private static int GetRateUsAttemptsLimit()
        {
            int attemptsLimit = UserSettings.GetRateUsAttemptsLimit();

            // A stored limit of zero or less counts as unset, so the first check seeds it from
            // DisplayAfter and saves it. For example, DisplayAfter 5 makes the prompt due once
            // GetAttempts reports 5.
            if (attemptsLimit <= 0)
            {
                attemptsLimit = SettingsManager.Instance.GameSettings.RateUs.DisplayAfter;
                UserSettings.SetRateUsAttemptsLimit(attemptsLimit);
            }

            return attemptsLimit;
        }

        #endregion
    }
}
