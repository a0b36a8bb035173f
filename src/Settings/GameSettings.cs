/*
 * Declares the serializable groups of global tuning values, shown under headers in the inspector,
 * and the GameSettings asset that holds one of each. The asset also holds arrays of difficulties
 * and messages and the life counts. Field initializers only seed new instances, because values
 * saved in the asset replace them. Two lookups pick entries: GetDificultySettings by difficulty
 * type and GetLookSensitivity by control type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.Localization;
using Game.RPG;
using Game.Gameplay;
using Game.Marketing;
using Game.Attributes;

namespace Game.Settings
{
    [System.Serializable]
    public class DifficultySettings
    {
        public EDifficulty Type;
        public int LabelID;
        public int DescriptionID;
        public Sprite Icon;
        public float AISpeedBonus;
        public float NumberOfRobots;
        public float MinWishesToFulfill = 0.7f;
    }

    [System.Serializable]
    public class TextsSettings
    {
        public int StartTextID;
        public int RespawnTextID;
        public int EnemyKnockedDownTextID;
    }

    [System.Serializable]
    public class MessageSettings
    {
        public string Text;
        public int TextID;
        public float DisplayTime;
        public float Delay;
    }

    [System.Serializable]
    public class InteractiveObjectSettings
    {
        public float ScanDistance = 3.0f;
        public float InteractiveDistance = 2.0f;
        public float EffectRange = 10.0f;
    }

    [System.Serializable]
    public class SensitivitySettings
    {
        /// <summary>
        /// The default of 15 lies inside the default range of 1 to 50.
        /// </summary>
        public FloatRange Range = new FloatRange(1.0f, 50.0f);
        public float Default = 15.0f;
    }

    [System.Serializable]
    public class PlayerSettings
    {
        [Header("Look")]
        public SensitivitySettings LookMouse;
        public SensitivitySettings LookTouch;

        [Header("Movement")]
        public float WalkSpeed = 4.0f;
        public float CrouchSpeed = 2.0f;

        [Header("Enemy reactions")]
        public float ParalyseRange = 2.0f;
    }

    [System.Serializable]
    public class RateUsSettings
    {
        public int DisplayAfter = 6;
        public int PostponeBy = 9;
    }

    [System.Serializable]
    public class StartTimeSettings
    {
        public int Minutes;
        public int Seconds;
        public int Day = 24;
        public int Month = 12;
        public int Hours = 6;
    }

    [System.Serializable]
    public class PickupSettings
    {
        public float EffectRange = 15.0f;
    }

    [System.Serializable]
    public class SecuritSettings
    {
        public float AlarmDuration = 10.0f;
        public float DeactivationDuration = 120.0f;
    }

    [System.Serializable]
    public class IAPSettings
    {
        /// <summary>
        /// Marks the string as an ID of IAPItemSettings, in the Category.key form built by
        /// Settings.ID, so it starts with "IAP.".
        /// </summary>
        [SettingsID(typeof(IAPItemSettings))]
        public string ExtraLife;
    }

    public class GameSettings : ScriptableObject
    {
        [Header("IAP")]
        public IAPSettings InAppPurchases;

        [Header("Start Time")]
        public StartTimeSettings StartTime;

        [Header("Dificulty")]
        public DifficultySettings[] Dificulties;

        [Header("Texts")]
        public TextsSettings Texts;

        [Header("Messages")]
        public MessageSettings[] Messages;

        [Header("InteractiveObjects")]
        public InteractiveObjectSettings InteractiveObjects;

        [Header("Player")]
        public PlayerSettings Player;

        [Header("Pickups")]
        public PickupSettings Pickups;

        [Header("RateUs")]
        public RateUsSettings RateUs;

        [Header("Security")]
        public SecuritSettings Security;

        [Header("Base Logic")]
        public int BasicStartLives = 3;
        /// <summary>
        /// With these defaults PremiumStartLives equals MaxLives at 4, one more than
        /// BasicStartLives.
        /// </summary>
        public int PremiumStartLives = 4;
        public int MaxLives = 4;

        public DifficultySettings GetDificultySettings(EDifficulty type)
        {
            // Returns the first entry whose Type matches, so a later duplicate of the same type is
            // never reached; returns null when none matches.
            foreach (DifficultySettings difficultySetting in this.Dificulties)
            {
                if (difficultySetting.Type == type)
                {
                    return difficultySetting;
                }
            }
            return null;
        }
        
        public SensitivitySettings GetLookSensitivity(EControlType controlType)
        {
            // Touch maps to LookTouch, while keyboard-mouse and every other control type fall back
            // to LookMouse.
            switch (controlType)
            {
                case EControlType.KeyboardMouse:
                {
                    return this.Player.LookMouse;
                }
                case EControlType.Touch:
                {
                    return this.Player.LookTouch;
                }
                default:
                {
                    return this.Player.LookMouse;
                }
            }
        }
    }
}
