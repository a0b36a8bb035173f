/*
 * Inspector settings for one AI agent, all with defaults. They cover animation mapping, emote IDs,
 * idle and patrol sounds, health, sight and hearing ranges, and fact reporting distances and
 * lifetimes. They also cover pursuit distances, timing ranges for idle and alert behaviour, and
 * suspicion charge and discharge times.
 */
using UnityEngine;
using Game.Attributes;
using Game.Settings;

namespace Game.Gameplay
{
    public class AIConfig : MonoBehaviour
    {
        [Header("Animation Mapping")]
        public AI.AnimParamMap AnimMapping;

        [Header("Emotes")]
        [SettingsID(typeof(EmoteSettings))]
        public string AlertEmoteID;
        [SettingsID(typeof(EmoteSettings))]
        public string AttackEmoteID;

        [Header("Sounds")]
        public Sounds IdleSounds;
        public Sounds PatrolSounds;

        [Header("Health")]
        public float MaxHealth = 100f;

        [Header("Eyes")]
        public float SightRange = 20f;
        public float SightAngle = 45f;

        [Header("Ears")]
        public float HearingRange = 60f;

        [Header("Facts")]
        public float ReportTargetDistance = 20f;
        public float ReportTargetLostDistance = 20f;
        public float VisualTargetLifetime = 30f;
        public float NoiseTargetLifetime = 30f;

        [Header("Pursuit")]
        public float PursuitStopDistance = 1.5f;
        public float CatchRange = 2f;

        [Header("Idle")]
        public FloatRange IdleDuration = new FloatRange(5f, 20f);
        public FloatRange IdleLookAtDuration = new FloatRange(2f, 5f);
        public float IdleRotationSpeed = 100f;

        [Header("Alert")]
        public FloatRange AlertDuration = new FloatRange(20f, 40f);
        public FloatRange AlertLookAtDuration = new FloatRange(5f, 10f);
        public FloatRange AlertGoToDuration = new FloatRange(5f, 10f);
        public FloatRange AlertSeekingRange = new FloatRange(3f, 5f);
        public float AlertRotationSpeed = 150f;

        [Header("Seeking")]
        public float SuspicionChargeTime = 3f;
        public float SuspicionDischargeTime = 5f;
    }
}
