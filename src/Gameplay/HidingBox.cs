/*
 * A movable box the player can hide in. Its trigger tracks the player entering and leaving the
 * area and sends area messages. Use attaches the box to the player, switches to the carried model,
 * moves the camera to m_CameraHolder and plays a sound; Leave restores the parent, model and
 * camera. After leaving, collision with the solid collider stays off until the player walks clear,
 * and while the player is outside, a pooled highlight effect from the EffectManager is shown when
 * the player is near and facing the box.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class HidingBox : BaseBehaviour, IGameplayObject, IHidingPlace
    {
        [SerializeField, Range(30f, 120f)] private float m_FOV = 60f;
        [SerializeField] private Transform m_CameraHolder;
        [SerializeField] private GameObject m_UsingState;
        [SerializeField] private GameObject m_PlacedState;
        [SerializeField] private AudioClip m_Sound;
        [SerializeField] private float m_EffectRange = 20f;
        [SerializeField] private GameplayEffectData m_HighlightEffect;

        /// <summary>
        /// Seconds between highlight checks, so distance and angle are tested twice a second rather
        /// than every frame.
        /// </summary>
        private const float EFFECT_CHECK_TIME = 0.5f;

        /// <summary>
        /// Parent at initialization, restored on Leave.
        /// </summary>
        private Transform m_ParentOrg;
        private Animator m_Animator;
        private bool m_IsPlayerInside;

        private BoxCollider m_PhysicsCollider;
        private bool m_IsPlayerCollisionIgnored;
        private int m_Layer;

        private float m_EffectCheckTimer;
        private GameplayEffect m_RunningEffect;

        public GameplayDirector GameplayDirector
        {
            get;
            private set;
        }

        public Player Player
        {
            get;
            private set;
        }

        public float FOV
        {
            get { return m_FOV; }
        }

        private readonly int m_SpeedParamID = Animator.StringToHash("Speed");
        private readonly int m_IdleParamID = Animator.StringToHash("Idle");

        /// <summary>
        /// Needs Player, which OnTriggerEnter sets; it is null outside the trigger area.
        /// </summary>
        public void Use()
        {
            // Clears the flag so OnUpdate stops checking distance while the box is carried.
            m_IsPlayerCollisionIgnored = false;
            m_IsPlayerInside = true;

            Player.SetCameraParent(m_CameraHolder, m_FOV);
            transform.SetParent(Player.transform, true);
            transform.forward = Player.Forward;
            // Keeps the box's local height but centres it on the player horizontally.
            transform.localPosition = new Vector3(0f, transform.localPosition.y, 0f);

            SetUsingState();

            GameplayDirector.Scene.Frontend.AudioSource.PlayOneShot(m_Sound);

            Messages.Send(MessageID.HidingPlace.Enter, this);
        }

        public void Leave()
        {
            m_IsPlayerInside = false;

            Player.ReturnCamera();
            transform.SetParent(m_ParentOrg);

            Messages.Send(MessageID.HidingPlace.Leave, this);

            SetPlacedState();
            // The box is left where the player stands, so collision with its solid collider is
            // switched off until OnUpdate finds the player clear of it.
            IgnorePlayerCollision(true);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.IsPlayer() == false) return;

            Player = GameplayDirector.Player;
            Messages.Send(MessageID.HidingPlace.AreaEnter, this);
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.IsPlayer() == false) return;

            Messages.Send(MessageID.HidingPlace.AreaLeave, this);
            Player = null;
        }

        private void LateUpdate()
        {
            if (m_IsPlayerInside == false) return;
            // Feeds the player's movement speed to the animator each frame while the box is
            // carried.
            m_Animator.SetFloat(m_SpeedParamID, Player.CharacterController.velocity.magnitude);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            UpdateHighlightEffect();

            if (m_IsPlayerCollisionIgnored == false) return;

            var player = GameplayDirector.Player;

            // A full 3D distance: the positions are not flattened with To2D.
            float distance = Vector3.Distance(player.Position, Position);
            // The clear distance is the collider's local x size, plus the player's radius, plus
            // 0.1. For size.x 1 and radius 0.5, collision comes back once the player is 1.6 or
            // more away.
            float collisionRequiredDistance = (m_PhysicsCollider.size.x + player.CharacterController.radius) + 0.1f;
             
            if (distance < collisionRequiredDistance) return;

            IgnorePlayerCollision(false);
        }

        #region IGameplayObject

        bool IGameplayObject.IsInitialized
        {
            get { return GameplayDirector != null; }
        }

        GameplayDirector IGameplayObject.GameplayDirector
        {
            get { return GameplayDirector; }
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Layer = LayerMask.GetMask("Player", "Enemy", "Default", "Interactive");

            GameplayDirector = director;
            m_ParentOrg = transform.parent;
            m_Animator = GetComponent<Animator>();

            // The first non-trigger BoxCollider is taken as the solid collider; trigger colliders
            // mark the hiding area.
            var colliders = GetComponents<BoxCollider>();
            for(int i = 0; i < colliders.SafeLength(); i++)
            {
                if (!colliders[i].isTrigger)
                {
                    m_PhysicsCollider = colliders[i];
                    break;
                }
            }

            // Starts in the placed model state.
            SetModelState(false);
        }

        void IGameplayObject.Reset()
        {
            SetPlacedState();
        }

        #endregion

        void IHidingPlace.Use() { Use(); }

        void IHidingPlace.Leave() { Leave(); }

        Player IHidingPlace.Player
        {
            get { return Player; }
        }

        private void SetUsingState()
        {
            SetModelState(true);
            m_Animator.SetBool(m_IdleParamID, true);
        }

        private void SetPlacedState()
        {
            m_Animator.SetBool(m_IdleParamID, false);
            SetModelState(false);
        }

        private void SetModelState(bool isPlayerInside)
        {
            m_PlacedState.SetActive(!isPlayerInside);
            m_UsingState.SetActive(isPlayerInside);
        }

        private void IgnorePlayerCollision(bool ignore)
        {
            Physics.IgnoreCollision(GameplayDirector.Player.Collider, m_PhysicsCollider, ignore);
            m_IsPlayerCollisionIgnored = ignore;
        }

        private void UpdateHighlightEffect()
        {
            if (GameplayDirector == null) return;
            if (m_HighlightEffect.Effect == null) return;

            // A glow that ran out by itself is back in its pool; let it go so it can start again.
            if (m_RunningEffect != null && m_RunningEffect.IsFinished) m_RunningEffect = null;

            // While the player is inside, the glow is stopped every frame, without waiting for the
            // check timer.
            if (m_IsPlayerInside)
            {
                StopEffect();
                return;
            }

            m_EffectCheckTimer -= Time.deltaTime;
            if (m_EffectCheckTimer > 0f) return;
            m_EffectCheckTimer = EFFECT_CHECK_TIME;

            if (m_EffectRange <= 0f) return;

            var player = GameplayDirector.Player;
            var direction = (Position - player.Position);
            var distance = direction.magnitude;
            if(distance > m_EffectRange)
            {
                StopEffect();
                return;
            }

            var normalizedDirection = direction.normalized;
            var normalizedForward = player.Forward.normalized;
            // A cosine below zero means the box lies more than 90 degrees from where the player
            // faces, that is, behind them.
            var cosine = Vector3.Dot(normalizedForward, normalizedDirection);

            if(cosine < 0f)
            {
                StopEffect();
                return;
            }

            StartEffect();
        }

        private void StartEffect()
        {

            // Only one pooled effect per box at a time; it is kept until StopEffect gives it back or
            // it runs out.
            if (m_RunningEffect != null) return;

            // GetEffect returns an inactive pooled instance, so it must be activated here.
            m_RunningEffect = GameplayDirector.EffectManager.GetEffect(m_HighlightEffect.Effect);

            var position = (m_HighlightEffect.Position != null) ? m_HighlightEffect.Position.position : Position;
            m_RunningEffect.Activate(position);
        }

        private void StopEffect()
        {
            if (m_RunningEffect == null) return;

            // Deactivate sets IsFinished, which lets the EffectManager return the instance to its
            // pool on its next update.
            m_RunningEffect.Deactivate();
            m_RunningEffect = null;
        }
    }
}
