/*
 * Static accessors for values saved in PlayerPrefs: difficulty, look sensitivity for each control
 * type, music volume, rate-us attempts and state, the premium extra life, tutorial progress and
 * owned in-app purchases. Enums are stored as ints and bools as 0 or 1. Getters return a default
 * when a key was never written. Only some setters call PlayerPrefs.Save right away; difficulty and
 * look sensitivity are written without it.
 */
using Game.Settings;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Offers access to some basic playerpref requests
	/// </summary>
	public class UserSettings
	{
		/// <summary>
		/// Stored as an int under "RateUsState", so a missing key reads as NotSet, which is 0.
		/// </summary>
		public enum ERateUsState
		{
			NotSet,
			Set,
			Postponed,
			Completed
		}

		//- methods -----------------------------------------------

		public static EDifficulty GetDifficulty()
		{
			// A missing key gives 0, which is cast to EDifficulty unchecked.
			int difficultyInt = PlayerPrefs.GetInt("Difficulty", 0);
			return (EDifficulty)difficultyInt;
		}

		public static void SetDifficulty(EDifficulty difficulty)
		{
			PlayerPrefs.SetInt("Difficulty", (int)difficulty);
		}

		public static float GetLookSensitivity(EControlType controlType)
		{
			// Each control type has its own key, and any other enum value uses the mouse key. An
			// unset key returns 0.
			switch (controlType)
			{
				case EControlType.KeyboardMouse:
					return PlayerPrefs.GetFloat("MouseLookSensitivity", 0);
				case EControlType.Touch:
					return PlayerPrefs.GetFloat("TouchLookSensitivity", 0);
				default:
					return PlayerPrefs.GetFloat("MouseLookSensitivity", 0);
			}
		}

		public static void SetLookSensitivity(EControlType controlType, float value)
		{
			// Writes to the same keys that GetLookSensitivity reads, including the mouse fallback
			// for unknown types.
			switch (controlType)
			{
				case EControlType.KeyboardMouse:
					PlayerPrefs.SetFloat("MouseLookSensitivity", value);
					break;
				case EControlType.Touch:
					PlayerPrefs.SetFloat("TouchLookSensitivity", value);
					break;
				default:
					PlayerPrefs.SetFloat("MouseLookSensitivity", value);
					break;
			}
		}

		public static void SetMusicVolume(float value)
		{
			PlayerPrefs.SetFloat("Music", value);
			PlayerPrefs.Save();
		}

		public static float GetMusiVolume()
		{
			// Returns 0.5 until a volume has been saved.
			return PlayerPrefs.GetFloat("Music", 0.5f);
		}

		public static int GetRateUsAttemptsLimit()
		{
			return PlayerPrefs.GetInt("RateUs", 0);
		}

		/// <summary>
		/// Sets the attempts limit
		/// </summary>
		public static void SetRateUsAttemptsLimit(int attempts)
		{
			// Stores the current Attempts value plus the argument under "RateUs". For example, 7
			// attempts and an argument of 3 store 10.
			int value = GetAttempts();
			PlayerPrefs.SetInt("RateUs", value + attempts);

			ERateUsState state = GetRateUsState();
			// Toggles the state: Set becomes Postponed, and any other state becomes Set.
			ERateUsState newState = state == ERateUsState.Set ? ERateUsState.Postponed : ERateUsState.Set;
			PlayerPrefs.SetInt("RateUsState", (int)newState);

			PlayerPrefs.Save();
		}

		public static void SetAttempts(int attempts)
		{
			int value = GetAttempts();
			// Adds to the stored count instead of replacing it: a stored 4 and an argument of 1
			// give 5.
			PlayerPrefs.SetInt("Attempts", value+attempts);
			PlayerPrefs.Save();
		}

		public static int GetAttempts()
		{
			return PlayerPrefs.GetInt("Attempts", 0);
		}

		public static ERateUsState GetRateUsState()
		{
			return (ERateUsState)PlayerPrefs.GetInt("RateUsState", 0);
		}

		public static void SetRateUsState(ERateUsState state)
		{
			PlayerPrefs.SetInt("RateUsState", (int)state);
			PlayerPrefs.Save();
		}
		public static bool GetHasPremiumExtraLife()
		{
			int result = PlayerPrefs.GetInt("PremiumExtraLife", 0);
			// Any nonzero stored int reads as true.
			bool isPremium = System.Convert.ToBoolean(result);
			return isPremium;
		}

		public static void SetHasPremiumExtraLife(bool value)
		{
			int intValue = System.Convert.ToInt32(value);
			PlayerPrefs.SetInt("PremiumExtraLife", intValue);
			PlayerPrefs.Save();
		}


		public static void SetIsInventoryTutorialDone(bool isDone)
		{
			int intValue = System.Convert.ToInt32(isDone);
			PlayerPrefs.SetInt("InventoryTutorial", intValue);
			PlayerPrefs.Save();
		}

		public static bool GetIsInventoryTutorialDone()
		{
			int result = PlayerPrefs.GetInt("InventoryTutorial", 0);
			bool isDone = System.Convert.ToBoolean(result);
			return isDone;
		}

		public static void SetIAP(IAPItemSettings settings, bool owned)
		{
			// The item's settings ID itself is the key, so each IAP item has its own entry.
			PlayerPrefs.SetInt(settings.ID, System.Convert.ToInt32(owned));
			PlayerPrefs.Save();
		}

		public static bool GetHasIAP(IAPItemSettings settings)
		{
			int result = PlayerPrefs.GetInt(settings.ID, 0);
			bool isOwned = System.Convert.ToBoolean(result);
			return isOwned;
		}
	}
}
