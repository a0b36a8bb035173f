/*
 * Serializable emote configuration for a point: settings ID, random duration and reuse-time
 * ranges, optional icons, and an icon switch interval range (2 to 5 s by default).
 */
namespace Game.Gameplay {
	using System;
	using Attributes;
	using Settings;
	using UnityEngine;

	[Serializable]
	public class EmoteData {
		[SettingsID(typeof(EmoteSettings))]
		public string EmoteID;

		public FloatRange Duration;
		public FloatRange ReuseTime;

		[Header("Multiple Icons Settings")]
		public Sprite[] Icons;
		public FloatRange IconSwitchInterval = new FloatRange(2.0f, 5.0f);
	}
}
