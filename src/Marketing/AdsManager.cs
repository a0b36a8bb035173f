/*
 * Static facade over a lazily created singleton for rewarded video ads. Availability comes from
 * IsAvailable, which returns false, so LoadReawrdViedeo returns at once and
 * IsRewardedVideoAvailable reports false.
 */
using System;
using Game.Settings;

namespace Game.Marketing
{
    public enum EAdResult
    {
        Completed,
        Failed,
        Canceled,
    }

    public class AdsManager
    {
        #region Singleton

        private static AdsManager m_Instance = null;
        private static AdsManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new AdsManager();
                }

                return m_Instance;
            }
        }

        #endregion
        #region Static_Methods

        public static void LoadReawrdViedeo()
        {
            if (!Instance.IsAvailable()) return;
            
        }

        public static bool IsRewardedVideoAvailable()
        {
            if (!Instance.IsAvailable()) return false;

            return true;
        }

        public static void ShowRewardedVideo(Action<Game.EAdResult> callback)
        {
           // Does not consult availability and reports Completed to the callback at once. It uses
           // the EAdResult from the Game namespace, which is a different type from the enum
           // declared above.
           callback.SafeInvoke(Game.EAdResult.Completed);
        }

        private bool IsAvailable()
        {
            return false;
        }

        #endregion
    }
}
