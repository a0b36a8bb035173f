/*
 * Drives a player agent each frame from keyboard and mouse or touch input: it moves the agent
 * through a CharacterController with a constant fall speed, turns the body and camera holder from
 * look input, and toggles cursor lock and a free-flying spectator mode from keys. OnUpdate runs
 * movement, look, key handling and animation in that order. One-shot animation requests from
 * PlayPickukHeavyObjectAnimation and AttackMelee are pushed to the owner's Animator and cleared in
 * the same update. Every speed write goes through SetMovementSpeed, which adds the owner's
 * movement speed attribute. Spawn and respawn reset speed to the base setting and make the current
 * rotation the reference for look angles.
 */
namespace Game.Gameplay
{
    using UnityEngine;

    public class ComponentPlayerController : AgentComponent
    {
        private CharacterController m_CharacterController;
        private Player m_PlayerOwner;

        /// <summary>
        /// Accumulated yaw and pitch in degrees, applied on top of m_OriginalRotation; rotX is kept
        /// within plus or minus m_LookClampAngle.
        /// </summary>
        private float rotY;
        private float rotX;
        /// <summary>
        /// Holds the speed after the attribute bonus; write it through CurrentSpeed so the bonus is
        /// applied.
        /// </summary>
        private float m_CurrentSpeed;
        private Quaternion m_OriginalRotation;

        [SerializeField]
        private float        m_LookSensitivity = 100f;
        [SerializeField]
        private float        m_LookClampAngle  = 80f;
        private Animator     m_CameraAnimator;
        private int          m_PickupParam;
        private int          m_PickupAnimHash  = Animator.StringToHash("pickup");
        private bool         m_AttackMeleeParam;
        private int          m_AttackAnimHash  = Animator.StringToHash("AttackMelee");
        private EControlType m_ControlType;

        /// <summary>
        /// Reads return the stored value, but writes pass through SetMovementSpeed, so assigning a
        /// value read from here applies the bonus a second time.
        /// </summary>
        public float CurrentSpeed
        {
            get { return m_CurrentSpeed; }
            private set { SetMovementSpeed(value); }
        }

        public EMovementType MovementType { get; private set; }
        public bool IsSpectator { get; private set; }

        public void PlayPickukHeavyObjectAnimation()
        {
            // The int overload excludes the upper bound, so this picks 1, 2 or 3; the value
            // reaches the Animator in the next update and is then reset to 0.
            m_PickupParam = Random.Range(1, 4);
        }

        public void ResetRotation()
        {
            rotX = 0f;
            rotY = 0f;
            // The current rotation becomes the base that the accumulated look angles are applied
            // to.
            m_OriginalRotation = transform.rotation;
        }

        public void AttackMelee()
        {
            m_AttackMeleeParam = true;
        }

        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);

            m_PlayerOwner = agent as Player;
            m_CharacterController = GetComponent<CharacterController>();

            Vector3 localEuler = transform.localRotation.eulerAngles;
            rotY = localEuler.y;
            rotX = localEuler.x;

            m_ControlType = Owner.GameplayDirector.ControlType;

            // Locking the cursor at start also enables look input, since CanUpdateLook requires a
            // locked cursor for keyboard and mouse.
            if (m_ControlType == EControlType.KeyboardMouse)
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            UpdateMovement();
            UpdateLook();
            CheckCursorLockState();
            // Flags are sent and then cleared in the same update, so each request reaches the
            // Animator for one update only.
            UpdateAnimations();
            ResetAnimParams();
        }

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);
            ResetAgent();
        }

        protected override void OnRespawned(Agent agent)
        {
            base.OnRespawned(agent);
            ResetAgent();
        }

        private void UpdateMovement()
        {
            // Paralysis freezes movement, gravity included, and leaves MovementType and speed as
            // they were.
            if (m_PlayerOwner.IsParalyzed)
                return;

            Vector3 move = Vector3.zero;

            if (IsSpectator == false)
            {
                // Input only counts on the ground, so airborne frames have no horizontal control.
                if (m_CharacterController.isGrounded == true)
                {
                    move = GetMoveVector();
                }

                // A fixed downward speed of 9.81 units per second, not an accumulating
                // acceleration.
                move.y -= 9.81f;
                m_CharacterController.Move(move * Time.deltaTime);

                // Set movement type based on current velocity of CharacterController
                if (m_CharacterController.velocity.x == 0f && m_CharacterController.velocity.z == 0f)
                {
                    MovementType = EMovementType.None;
                }
                else if (m_CharacterController.isGrounded == false)
                {
                    MovementType = EMovementType.None;
                }
                else
                {
                    bool isCrouching = m_PlayerOwner.IsCrouching || m_PlayerOwner.IsHidden;
                    MovementType   = isCrouching ? EMovementType.Stealth : EMovementType.Walk;
                    // Speed is rebuilt from the base setting on each grounded moving frame, so the
                    // bonus is applied once; for example, Speed 4 with MovementSpeed 0.25 stores
                    // 5.
                    CurrentSpeed   = isCrouching ? Owner.Settings.CrouchSpeed : Owner.Settings.Speed;
                }
            }
            else
            {
                // Spectator movement has no gravity or collision and follows the full facing,
                // including pitch.
                move = GetMoveVector();
                transform.position += move * Time.deltaTime;
            }
        }

        private void UpdateLook()
        {
            if (CanUpdateLook() == false)
                return;

            if (m_PlayerOwner.IsParalyzed)
                return;

            float rotYInpput = GetHorizontalLookInput();
            // Vertical input is negated so that pushing up gives a negative X rotation, which
            // tilts the view up.
            float rotXInput = -GetVerticalLookInput();

            if (rotYInpput == 0f && rotXInput == 0f)
                return;

            // Angles grow by input times the director's sensitivity per second; for example, axis
            // 1, sensitivity 100 and a 0.02 s frame add 2 degrees.
            float lookSens = Owner.GameplayDirector.LookSensitivity;
            rotY += rotYInpput * lookSens * Time.deltaTime;
            rotX += rotXInput * lookSens * Time.deltaTime;
            rotX = Mathf.Clamp(rotX, -m_LookClampAngle, m_LookClampAngle);

            if (IsSpectator == false)
            {
                // Yaw turns the body while pitch turns only the camera holder, so walking stays
                // level.
                Quaternion rot = Quaternion.Euler(0, rotY, 0);
                transform.rotation = m_OriginalRotation * rot;
                m_PlayerOwner.CameraHolder.localRotation = Quaternion.Euler(rotX, 0, 0);
            }
            else
            {
                transform.rotation = m_OriginalRotation * Quaternion.Euler(rotX, rotY, 0);
            }
        }

        private void CheckCursorLockState()
        {
            if (Input.GetKeyDown(KeyCode.Return) == true)
            {
                // With keyboard and mouse, an unlocked cursor also stops look updates.
                Cursor.lockState = Cursor.lockState == CursorLockMode.Locked ? CursorLockMode.None : CursorLockMode.Locked;
            }

            if (Input.GetKeyDown(KeyCode.Tab) == true)
            {
                // Disabling the CharacterController lets the spectator pass through geometry; Tab
                // again restores it.
                IsSpectator                      = !IsSpectator;
                m_CharacterController.detectCollisions = !IsSpectator;
                m_CharacterController.enabled          = !IsSpectator;
            }

            if (IsSpectator == false)
                return;

            // Go faster with shift held
            if (Input.GetKeyDown(KeyCode.LeftShift) == true)
            {
                // The setter adds the bonus again: a stored 5 with bonus 0.25 becomes 25 + 6.25 =
                // 31.25; releasing Shift restores the base speed with a single bonus.
                CurrentSpeed *= 5;
            }

            if (Input.GetKeyUp(KeyCode.LeftShift) == true)
            {
                CurrentSpeed = Owner.Settings.Speed;
            }
        }

        private bool GetIsMoving()
        {
            if (IsSpectator == true)
                return false;

            // Any nonzero controller velocity counts, vertical included; spectators always report
            // false.
            return m_CharacterController.velocity.Equals(Vector3.zero) == false;
        }

        private void SetMovementSpeed(float value)
        {
            // Adds the attribute as a fraction of the value: 4 with 0.5 gives 6.
            m_CurrentSpeed = value + (value * Owner.Attributes.MovementSpeed.Value);
        }

        private void UpdateAnimations()
        {
            Owner.Animator.SetBool(m_AttackAnimHash, m_AttackMeleeParam);
            Owner.Animator.SetInteger(m_PickupAnimHash, m_PickupParam);
        }

        private void ResetAnimParams()
        {
            m_PickupParam     = 0;
            m_AttackMeleeParam = false;
        }

        private Vector3 GetMoveVector()
        {
            Vector3 move = Vector3.zero;

            if (m_ControlType == EControlType.Touch)
            {
                move = new Vector3(ETCInput.GetAxis("MoveHorizontal"), 0f, ETCInput.GetAxis("MoveVertical"));
            }
            else
            {
                move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            }

            // Local input is turned into world space by the body's rotation and scaled by
            // CurrentSpeed; diagonal input is not normalized, so (1, 0, 1) has a length of about
            // 1.41.
            move =  transform.TransformDirection(move);
            move *= CurrentSpeed;

            return move;
        }

        private float GetHorizontalLookInput()
        {
            switch (m_ControlType)
            {
                case EControlType.KeyboardMouse:
                    return Input.GetAxis("Mouse X");

                case EControlType.Touch:
                    return ETCInput.GetAxis("HorizontalLook");

                // Control types not listed fall back to the mouse axes.
                default:
                    return Input.GetAxis("Mouse X");
            }
        }

        private float GetVerticalLookInput()
        {
            switch (m_ControlType)
            {
                case EControlType.KeyboardMouse:
                    return Input.GetAxis("Mouse Y");

                case EControlType.Touch:
                    return ETCInput.GetAxis("VerticalLook");

                default:
                    return Input.GetAxis("Mouse Y");
            }
        }

        private bool CanUpdateLook()
        {
            switch (m_ControlType)
            {
                case EControlType.KeyboardMouse:
                    return Cursor.lockState == CursorLockMode.Locked;

                case EControlType.Touch:
                    return true;

                default:
                    return true;
            }
        }

        private void ResetAgent()
        {
            CurrentSpeed = Owner.Settings.Speed;
            ResetRotation();
        }
    }
}
