/*
 * Base class for an AI behaviour state. Subclasses override the protected hooks, and the public
 * EnterState, Update, ExitState and Clean calls drive those hooks. Each Update first runs the
 * subclass hook, then the wait timer and any planned speech. Only when no wait is pending does it
 * carry the owner's NavMeshAgent across an off-mesh link, or else move it toward TargePosition and
 * turn it toward LookDirection. Subclasses ask for movement and turning through GoTo and
 * RotateToDiraction, and the shared per-frame code clears those requests once they are met.
 * ExitState starts a short lockout during which IsValid reports false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Game.Gameplay.AI
{
    public abstract class AIState
    {
        /// <summary>
        /// Time.timeSinceLevelLoad value before which GetIsValid returns false; ExitState sets it.
        /// </summary>
        private float m_ReactivationTime;
        /// <summary>
        /// Handle of the running traversal coroutine; while it is non-null UpdateOffmeshlink starts
        /// no second one, and the coroutine sets it back to null when it ends.
        /// </summary>
        private Coroutine m_OffmeshLinkCoroutine;
        /// <summary>
        /// Clip picked by Speak and offered again on every Update by UpdateSpeech until the speaker
        /// accepts it.
        /// </summary>
        private AudioClip m_PlannedSpeach;
        /// <summary>
        /// Seconds left before movement and rotation resume; it only becomes positive after a
        /// closed door on an off-mesh link was forced open.
        /// </summary>
        private float m_WaitTimer;
        /// <summary>
        /// Clips not yet played in the current round; Speak refills it from Speeches once it is
        /// empty, so every clip plays once before any repeats.
        /// </summary>
        private List<AudioClip> m_AvailableSpeeches = new List<AudioClip>();

        public AIState(IAIEntity aiEntity)
        {
            this.AIEntity = aiEntity;
        }

        public bool IsValid
        {
            get { return GetIsValid(); }
        }

        public bool IsFinished { get; protected set; }

        /// <summary>
        /// Vector3.zero means no destination, and UpdateGoToPosition does nothing while it holds
        /// that value, so a target exactly at the world origin is ignored.
        /// </summary>
        public Vector3 TargePosition { get; private set; }

        /// <summary>
        /// Vector3.zero means no turn is requested, the same rule as for TargePosition.
        /// </summary>
        public Vector3 LookDirection { get; private set; }

        protected Agent Owner { get { return this.AIEntity.Owner; } }

        protected AnimController AnimController { get { return this.Owner.AnimController; } }

        protected AIConfig AIConfig { get { return this.AIEntity.AIConfig; } }

        protected IAIEntity AIEntity { get; private set; }

        protected bool IsRunning { get; set; }

        protected AnimParamMap AnimParamMap { get { return this.AIConfig.AnimMapping; } }

        protected AudioClip[] Speeches { get; set; }

        /// <summary>
        /// Seconds after ExitState during which GetIsValid returns false; subclasses may override
        /// the length.
        /// </summary>
        protected virtual float ReactivationDuration { get { return 0.25f; } }

        protected virtual void OnEnterState() { }

        protected virtual void OnExitState() { }

        protected virtual void OnUpdate(float deltaTime) { }

        protected virtual void OnClean() { }

        /// <summary>
        /// Resetting the target here stops further SetDestination calls, so overrides should call
        /// the base.
        /// </summary>
        protected virtual void OnDestinationReached()
        {
            this.TargePosition = Vector3.zero;
        }

        protected virtual void OnRotationFinished()
        {
            this.LookDirection = Vector3.zero;
        }

        /// <summary>
        /// Overrides add their own conditions and return false whenever this base check does.
        /// </summary>
        protected virtual bool GetIsValid()
        {
            if (this.IsFinished)
                return false;

            if (GetIsWaitingForRectivation())
                return false;

            return true;
        }

        /// Métodos usados interalmente
        //----------------------------------------------------------------------------

        public void EnterState()
        {
            OnEnterState();
        }

        /// <summary>
        /// Clears the finished flag, target and look direction so the next entry starts fresh, and
        /// starts the reactivation lockout.
        /// </summary>
        public void ExitState()
        {
            OnExitState();

            // Example: leaving the state at 10.0 s with the default 0.25 s keeps IsValid false
            // until 10.25 s.
            m_ReactivationTime = Time.timeSinceLevelLoad + ReactivationDuration;
            m_PlannedSpeach = null;
            this.IsFinished = false;
            this.TargePosition = Vector3.zero;
            this.LookDirection = Vector3.zero;
        }

        public void Update(float deltaTime)
        {
            // The subclass hook runs before movement, so a GoTo or RotateToDiraction issued in it
            // takes effect in the same frame.
            OnUpdate(deltaTime);
            UpdateWaitTimer(deltaTime);
            UpdateSpeech();

            // While the door wait is pending, the agent gets no new destination, rotation or link
            // traversal.
            if (IsWaiting())
                return;

            // On a link, only UpdateOffmeshlink acts, and no destination or rotation is set during
            // that frame.
            if (this.Owner.NavMeshAgent.isOnOffMeshLink)
            {
                UpdateOffmeshlink(deltaTime);
                return;
            }

            UpdateGoToPosition();
            UpdateLookAtRotation(deltaTime);
        }

        public void Clean()
        {
            OnClean();
        }

        /// Métodos usados pela implementação dos estados
        //----------------------------------------------------------------------------

        protected bool GoTo(Vector3 position)
        {
            Vector3 result;
            // Snaps the point onto the NavMesh within 2 units and, on a partial path, uses the
            // last reachable corner; on failure TargePosition stays unchanged and false is
            // returned.
            if (!NavMeshUtils.GetSafeNavmeshPosition(position, this.Owner.NavMeshAgent.areaMask, out result))
                return false;

            TargePosition = result;
            return true;
        }

        protected bool GetIsValidPosition(Vector3 position)
        {
            Vector3 result;
            // Same NavMesh check as GoTo, but the snapped point is thrown away and no target is
            // set.
            if (!NavMeshUtils.GetSafeNavmeshPosition(position, this.Owner.NavMeshAgent.areaMask, out result))
                return false;
            return true;
        }

        protected void RotateToDiraction(Vector3 direction)
        {
            this.LookDirection = direction;
        }

        protected void SetAlertAnim()
        {
            // Only an alerted owner gets the idle-alert parameter, and only Bool and Trigger types
            // are set.
            if (!this.Owner.IsAlerted)
                return;

            AnimParamInfo info = this.AnimParamMap.IdleAlerted;
            if (!info.IsValid())
                return;

            int hash = info.NameHash;
            switch (info.Type)
            {
                case AnimatorControllerParameterType.Bool:
                    this.AnimController.SetBool(hash, true);
                    break;

                case AnimatorControllerParameterType.Trigger:
                    this.AnimController.SetTrigger(hash);
                    break;
            }
        }

        protected void SetMoveAnim()
        {
            // The alerted move parameter is used only when the owner is alerted and that parameter
            // is configured; otherwise the plain move parameter is used.
            AnimParamInfo info = this.Owner.IsAlerted && this.AnimParamMap.MoveAlerted.IsValid()
                ? this.AnimParamMap.MoveAlerted
                : this.AnimParamMap.Move;

            if (!info.IsValid())
                return;

            int hash = info.NameHash;
            switch (info.Type)
            {
                case AnimatorControllerParameterType.Bool:
                    this.AnimController.SetBool(hash, true);
                    break;

                // A Float parameter receives the NavMeshAgent's configured maximum speed, not its
                // current velocity.
                case AnimatorControllerParameterType.Float:
                    this.AnimController.SetFloat(hash, this.Owner.NavMeshAgent.speed);
                    break;

                case AnimatorControllerParameterType.Trigger:
                    this.AnimController.SetTrigger(hash);
                    break;
            }
        }

        protected void SetAttackAnim()
        {
            AnimParamInfo info = this.AnimParamMap.Attack;
            if (!info.IsValid())
                return;

            switch(info.Type)
            {
                case AnimatorControllerParameterType.Bool:
                    this.AnimController.SetBool(info.NameHash, true);
                    break;
            }
        }

        protected void Speak()
        {
            // With no clips configured, nothing is planned.
            if (this.Speeches.SafeLength() == 0)
                return;

            if (m_AvailableSpeeches.Count == 0)
                m_AvailableSpeeches.AddRangeNotNull(this.Speeches);

            // A clip still waiting for the speaker is kept, and no new one is drawn.
            if (m_PlannedSpeach != null)
                return;

            // Removing the drawn clip means each clip is picked at most once until the pool
            // refills.
            int index = m_AvailableSpeeches.GetRandomElementIndex();
            m_PlannedSpeach = m_AvailableSpeeches[index];
            m_AvailableSpeeches.RemoveAt(index);
        }

        /// Métodos de update interno
        //----------------------------------------------------------------------------

        private bool GetIsWaitingForRectivation()
        {
            return m_ReactivationTime > Time.timeSinceLevelLoad;
        }

        private void UpdateGoToPosition()
        {
            if (TargePosition == Vector3.zero)
                return;

            // SetDestination is issued again every frame while a target is set, so any change to
            // TargePosition applies at once.
            this.Owner.NavMeshAgent.SetDestination(this.TargePosition);
            float distance = Vector3.Distance(this.Owner.Position, this.TargePosition);
            // Arrival uses the straight-line distance checked against PursuitStopDistance, not the
            // remaining path length.
            if (distance < this.AIConfig.PursuitStopDistance)
            {
                OnDestinationReached();
                return;
            }

            SetMoveAnim();
            SetAlertAnim();
        }

        private void UpdateLookAtRotation(float deltaTime)
        {
            if (LookDirection == Vector3.zero)
                return;

            // Turning counts as done within 10 degrees; the check compares the To2D forms of both
            // vectors.
            float angle = Vector3.Angle(this.Owner.Forward.To2D(), this.LookDirection.To2D());
            if (angle < 10.0f)
            {
                OnRotationFinished();
                return;
            }

            Quaternion ownerRotation = Quaternion.LookRotation(this.Owner.Forward.To2D());
            Quaternion targetRotation = Quaternion.LookRotation(this.LookDirection.To2D());
            // RotateTowards turns by at most IdleRotationSpeed * deltaTime degrees, so a speed of
            // 90 and a 0.1 s frame give 9 degrees; the transform's rotation is replaced by one
            // built from the To2D forward.
            this.Owner.transform.rotation = Quaternion.RotateTowards(ownerRotation,
                targetRotation, this.AIConfig.IdleRotationSpeed * deltaTime);
        }

        private void UpdateWaitTimer(float deltaTime)
        {
            if (m_WaitTimer <= 0.0f)
                return;

            m_WaitTimer -= deltaTime;
        }

        private void UpdateOffmeshlink(float deltaTime)
        {
            if (!this.Owner.NavMeshAgent.isOnOffMeshLink)
                return;

            OffMeshLinkData data = this.Owner.NavMeshAgent.currentOffMeshLinkData;
            OpenableInteractiveObject openable = data.offMeshLink.GetComponent<OpenableInteractiveObject>();
            // A closed openable object on the link is forced open, and the agent pauses one second
            // before it starts crossing.
            if (openable != null && !openable.IsOpen)
            {
                openable.ForceOpen();
                m_WaitTimer = 1.0f;
                return;
            }

            SetMoveAnim();
            SetAlertAnim();

            // This runs on every frame spent on the link, but only one traversal coroutine is
            // started per crossing.
            if (m_OffmeshLinkCoroutine != null)
                return;

            // The coroutine is started through the owner, which hosts it.
            m_OffmeshLinkCoroutine = this.Owner.StartCoroutine(OffMeshLink_Coroutine(data));
        }

        private bool IsWaiting()
        {
            return m_WaitTimer > 0.0f;
        }

        private IEnumerator OffMeshLink_Coroutine(OffMeshLinkData data)
        {
            // The handle is cleared only after traversal ends, which lets the next off-mesh link
            // start a new coroutine.
            yield return AIUtils.TraverseOffMeshLink(this.Owner, data);
            m_OffmeshLinkCoroutine = null;
        }

        private void UpdateSpeech()
        {
            if (m_PlannedSpeach == null)
                return;

            // If the speaker refuses the clip, it stays planned and is offered again on the next
            // Update.
            bool spoke = this.Owner.Speaker.Speak(m_PlannedSpeach);
            if (!spoke)
                return;

            m_PlannedSpeach = null;
        }
    }
}
