/*
 * Player-controlled agent that holds crouch, hiding, paralysis and knockout state, an inventory, a
 * list of wished items, and the single main camera. It reparents that camera and animates its
 * field of view. TakeItem checks requirements and blockers before collecting a pickup, then files
 * it either as an inventory item or as a fulfilled wish. Catch paralyses the player, turns it
 * toward the catching agent and forces it out of any hiding place; spawn and respawn clear those
 * flags and the effect. Each frame the crouch state follows crouching zones and overhead
 * clearance.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Gameplay.AI;
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
    public class Player : Agent
    {
        public override float MaxHealth { get { return 100f; }}

        public Transform ItemHolder { get { return m_ItemHolder; }}
        public IPlayerItem HoldingItem { get; set; }

        public Collider Collider { get; private set; }

        public Camera Camera { get; private set; }
        // Camera yukseklik referansi.
        public Transform CameraHolder { get; private set; }

        public CharacterController CharacterController { get; private set; }
        public ComponentPlayerController PlayerController { get; private set; }

        public override bool IsHidden { get { return m_IsHidden; }}
        public override bool IsCrouching { get { return m_IsCrouching; }}
        /// <summary>
        /// Any non-zero controller velocity counts as moving, including vertical motion.
        /// </summary>
        public override bool IsMoving { get { return CharacterController.velocity.magnitude > 0; }}
        public bool IsParalyzed { get; private set; }
        /// <summary>
        /// Refreshed every frame by UpdateCrouchingState, except while hidden, when it keeps its
        /// last value.
        /// </summary>
        public bool CanStand { get; private set; }
        public bool IsKnockedOut { get; private set; }

        [SerializeField] private Transform m_ItemHolder;

        [SerializeField] private Sounds m_HurtSounds;
        [SerializeField] private Sounds m_PickupSounds;
        [SerializeField] private Sounds m_MeleeSounds;

        [SerializeField] private GameplayEffect m_ParalyseEffectPrefab;

        private Coroutine m_LookAtCoroutine;

        private bool m_IsCrouching;
        /// <summary>
        /// Set only when a crouching zone forced the crouch. Manual Crouch calls clear it, so
        /// leaving the zone stands the player up only after a zone-forced crouch.
        /// </summary>
        private bool m_IsCrouchedByZone;

        public List<InventoryItemSettings> Inventory { get { return m_Inventory; }}
        public List<Wish> RemainingWishes { get { return m_WishList; }}

        public int WishesFulfilled { get; private set; }

        public bool IsInCrouchingZone { get; set; }

        public bool IsGhostMode
        {
            get { return m_IsGhostMode; }
            set { SetGhostMode(value); }
        }

        private List<Wish> m_WishList = new List<Wish>(32);

        private List<InventoryItemSettings> m_Inventory = new List<InventoryItemSettings>(16);

        private float m_NextCrouchTestTime;

        private bool m_IsHidden;
        /// <summary>
        /// Field of view of the main camera when it was first assigned. Later FOV restores return
        /// to this value.
        /// </summary>
        private float m_DefaultFOV;
        private IHidingPlace m_CurrentHidingPlace;
        private Coroutine m_FOVCoroutine;
        private bool m_IsGhostMode;

        private GameplayEffect m_ParalyseEffect;

        /// <summary>
        /// Toggles crouching by halving the controller height and the camera holder height when
        /// crouching, and doubling them when standing; for example, height 2 becomes 1 and then 2
        /// again. It also clears the zone flag, so a crouch the player toggles is never undone
        /// automatically. UpdateCrouchingState sets the flag again after its own call.
        /// </summary>
        public void Crouch()
        {
            m_IsCrouching = !m_IsCrouching;
            m_IsCrouchedByZone = false;

            CharacterController.height *= m_IsCrouching ? 0.5f : 2f;

            // Camera'nin ayaga kalktigi yuksekligi referans gore yukseltiyoruz.
            Vector3 position = CameraHolder.localPosition;
            position.y *= m_IsCrouching ? 0.5f : 2f;
            CameraHolder.localPosition = position;
        }

        /// <summary>
        /// Returns false and changes nothing when any required item ID is missing from the
        /// inventory or any interactive object blocks this item. Otherwise it asks the pickup to be
        /// taken, and only on success plays sounds and records the item. An empty requirement list
        /// imposes no requirement.
        /// </summary>
        public bool TakeItem(Pickup pickup)
        {
            // Nesnenin ilk once gereksinimini karsilasip karsilamadigini kontrol ediyoruz.
            ItemSettings itemSettings = pickup.Settings;
            string[] requiredItems = itemSettings.RequiredItems;

            int requiredCount = requiredItems.SafeLength();
            for (int i = 0; i < requiredCount; i++)
            {
                if (HasInventoryItem(requiredItems[i]))
                {
                    continue;
                }

                // Gereksinim karsilanmadi, nesne alinamaz.
                return false;
            }

            // Alinmayi engelleyen etkilesimli nesneler mevcut mu?
            foreach (InteractiveObject interactiveObject in GameplayDirector.InteractiveObjects)
            {
                if (!interactiveObject.IsBlockingItem(pickup.Settings))
                {
                    continue;
                }

                // Nesne alinamaz.
                return false;
            }

            // Item'i aliyoruz.
            bool collected = pickup.Take(this);
            if (!collected)
            {
                return false;
            }

            // Plays a melee swing first when the pickup requires the player's melee weapon.
            TryActivateMeleeWeaponToPickup(pickup);

            // Ses efektini oynatiyoruz.
            PlayPickupSound();

            // Alinan nesne ag veya tencere gibi bir agir obje ise, ek animasyon ve hasar sesi oynatiyoruz.
            if (pickup.Settings.IsHeavyObject)
            {
                PlayerController.PlayPickukHeavyObjectAnimation();
                PlayHurtSound();
            }

            // Eger envanter item'i alindiysa aliniyor olarak isaretliyoruz.
            var inventoryItemSettings = itemSettings as InventoryItemSettings;
            // Inventory items join the inventory. Any other item counts as a wish: the money
            // manager places money for it and every wish entry with the same ID is removed.
            // WishesFulfilled rises by one per pickup, whether zero, one or several entries
            // matched.
            if (inventoryItemSettings != null)
            {
                m_Inventory.AddNotNull(inventoryItemSettings);
                Messages.Send(MessageID.Player.InventoryItemTaken, this, inventoryItemSettings);
            }
            else
            {
                GameplayDirector.MoneyManager.PlaceMoneyFor(pickup);

                // Drop edilen nesneyi toplanmasi gereken nesneler listesinden cikartiyoruz.
                m_WishList.RemoveAll(obj => obj.Item.ID == itemSettings.ID);

                WishesFulfilled++;
                Messages.Send(MessageID.Pickup.Collected, this, pickup);
            }

            return true;
        }

        public void DropItem()
        {
        }

        /// <summary>
        /// Sets both paralysis and knockout and shows the paralysis effect. It turns the player
        /// toward where the catching agent stood at this moment, forces the player out of any
        /// hiding place, and finally sends the caught message.
        /// </summary>
        public void Catch(Agent attacker)
        {
            // Catch state
            IsParalyzed = true;
            IsKnockedOut = true;

            // Saldiran karaktere bakiyor.
            ActivateParalyseEffect();
            Vector3 direction = attacker.Position - Position;
            m_LookAtCoroutine = StartCoroutine(ForceLookAtToward_Coroutine(direction));
            if (m_CurrentHidingPlace != null)
            {
                InvalidateHidingPlace(attacker, true);
            }

            Messages.Send(MessageID.Player.Catched, this, attacker);
        }

        /// <summary>
        /// Places the camera at the parent's origin with the parent's world rotation. A fov of zero
        /// or less, the default, leaves the field of view unchanged.
        /// </summary>
        public void SetCameraParent(Transform parent, float fov = 0f)
        {
            // Player'da sadece tek bir kamera var, bunu parent degistirip kullanyoruz.
            Camera.transform.SetParent(parent);
            Camera.transform.localPosition = Vector3.zero;
            Camera.transform.rotation = parent.rotation;
            if (fov > 0)
            {
                SetCameraFOV(fov);
            }
        }

        /// <summary>
        /// Puts the camera back under the camera holder and animates it back to the FOV recorded
        /// when the camera was first assigned.
        /// </summary>
        public void ReturnCamera()
        {
            // Player'da sadece tek bir kamera var, bunu parent degistirip kullanyoruz.
            SetCameraParent(CameraHolder, 0f);
            SetCameraFOV(m_DefaultFOV);
        }

        /// <summary>
        /// Marks the player as hidden in place and starts sneaking audio. A HidingBox also shrinks
        /// the controller radius to 0.125, which LeaveHidingPlace sets to a fixed 0.25 rather than
        /// to the previous value.
        /// </summary>
        public void UseHidingPlace(IHidingPlace place)
        {
            m_CurrentHidingPlace = place;

            place.Use();
            m_IsHidden = true;

            GameplayDirector.AudioManager.StartSneaking();
            var box = place as HidingBox;
            if (box != null)
            {
                // Sakladigi kutu sadece tek kisinin gizlenmesine musaade ediyor.
                // Kuya yaslandiginda daha yakindan gozukmesine sebep olan overlap olayi soz konusu olmasin diye radiusu kisaltiyoruz.
                CharacterController.radius = 0.125f;
            }
        }

        public void LeaveHidingPlace(IHidingPlace place)
        {
            place.Leave();
            m_IsHidden = false;

            GameplayDirector.AudioManager.StopSneaking();
            var box = place as HidingBox;
            if (box != null)
            {
                // Sakladigi kutu sadece tek kisinin gizlenmesine musaade ediyor.
                // Kuya yaslandiginda daha yakindan gozukmesine sebep olan overlap olayi soz konusu olmasin diye eski radiusa donduruyoruz.
                CharacterController.radius = 0.25f;
            }

            m_CurrentHidingPlace = null;
        }

        /// <summary>
        /// Without forceLeave, the player only loses the hidden flag and stays recorded in the
        /// place, so a later teleport still uses that box's FOV. With forceLeave, the player leaves
        /// the place fully.
        /// </summary>
        public void InvalidateHidingPlace(Agent enemy, bool forceLeave = false)
        {
            if (forceLeave)
            {
                LeaveHidingPlace(m_CurrentHidingPlace);
                return;
            }

            m_IsHidden = false;
        }

        /// <summary>
        /// Linear scan for an exact ID match; the first match returns true.
        /// </summary>
        public bool HasInventoryItem(string itemID)
        {
            int count = m_Inventory.Count;
            for (int i = 0; i < count; i++)
            {
                if (m_Inventory[i].ID == itemID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the FOV to 180 at once for the move, then animates it at 150 degrees per second to
        /// the default FOV or to the current hiding box's FOV. For example, going from 180 to 60
        /// takes 0.8 seconds.
        /// </summary>
        public void TeleportTo(TeleportPoint waypoint)
        {
            // Saklanma normali fov'a cekiliyor, teleportun gecis karesini gormek oyuncuyu tendinitise sokabilir.
            Camera.fieldOfView = 180f;

            SetPositionAndRotation(waypoint.Position, waypoint.Forward);
            PlayerController.ResetRotation();

            float hideFOV = m_DefaultFOV;
            var hideBox = m_CurrentHidingPlace as HidingBox;
            if (hideBox != null)
            {
                hideFOV = hideBox.FOV;
            }

            SetCameraFOV(hideFOV);
        }

        /// <summary>
        /// Gathers the collider, character controller and player controller, plus the camera
        /// holder. It then copies the director's wish list and sends the wishlist message.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            Collider = GetComponent<Collider>();
            CharacterController = GetComponent<CharacterController>();
            PlayerController = GetComponent<ComponentPlayerController>();

            CameraHolder = this.GetComponentInChildren<Transform>("CameraHolder", true);

            m_WishList.AddRange(GameplayDirector.Wishlist);
            Messages.Send(MessageID.Wishlist.Generated, this, null);
        }

        /// <summary>
        /// The camera is assigned before the base spawn runs. After that, paralysis, knockout and
        /// the paralysis effect are cleared.
        /// </summary>
        protected override void OnSpawn(AgentSpawnPoint spawnPoint)
        {
            AssignCamera();

            base.OnSpawn(spawnPoint);

            IsParalyzed = false;
            IsKnockedOut = false;

            DeactivateParalyseEffect();
        }

        /// <summary>
        /// Also stops a running look-at coroutine, so the turn started by a catch does not continue
        /// after respawn.
        /// </summary>
        protected override void OnRespawn(SpawnPoint spawnPoint)
        {
            base.OnRespawn(spawnPoint);

            if (m_LookAtCoroutine != null)
            {
                StopCoroutine(m_LookAtCoroutine);
                m_LookAtCoroutine = null;
            }

            IsParalyzed = false;
            IsKnockedOut = false;

            DeactivateParalyseEffect();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            UpdateCrouchingState();

            // Sadece test icin.
            if (Input.GetKeyDown(KeyCode.LeftControl))
            {
                PlayerController.AttackMelee();
            }
        }

        /// <summary>
        /// Turns the To2D forward toward the To2D direction at 200 degrees per second until within
        /// 10 degrees; a 90 degree turn takes about 0.4 seconds. It then waits 2 more seconds
        /// before clearing its handle. The direction is fixed when Catch starts the coroutine.
        /// </summary>
        private IEnumerator ForceLookAtToward_Coroutine(Vector3 direction)
        {
            float angle = float.MaxValue;
            while (angle > 10f)
            {
                Quaternion currentRotation = Quaternion.LookRotation(transform.forward.To2D());
                Quaternion targetRotation = Quaternion.LookRotation(direction.To2D());

                transform.rotation = Quaternion.RotateTowards(currentRotation, targetRotation, 200f * Time.deltaTime);

                angle = Vector3.Angle(transform.forward.To2D(), direction.To2D());
                yield return null;
            }

            // Alanin arkasindaki oyuncu farketiginde tekrar fark edilmemek icin biraz daha bu yone bakmaya devam ediyor.
            yield return new WaitForSeconds(2f);
            m_LookAtCoroutine = null;
        }

        /// <summary>
        /// Does nothing while hidden. Inside a zone, a standing player is crouched and the crouch
        /// is marked as zone-made. Outside a zone, only a zone-made crouch is undone, and only once
        /// GetCanStand finds clear space above. For example, leaving the zone under a low ceiling
        /// keeps the player crouched until the ceiling is clear.
        /// </summary>
        private void UpdateCrouchingState()
        {
            // Saklanma durumundaysak eger burda yapacak bir is kalmiyor.
            if (IsHidden)
            {
                return;
            }

            CanStand = GetCanStand();

            if (IsInCrouchingZone)
            {
                if (IsCrouching)
                {
                    return;
                }

                Crouch();
                m_IsCrouchedByZone = true;
            }
            else
            {
                if (!IsCrouching || !m_IsCrouchedByZone)
                {
                    return;
                }

                if (!CanStand)
                {
                    return;
                }

                Crouch();
            }
        }

        /// <summary>
        /// Casts upward from Position for the standing controller height (twice the crouched one)
        /// against the Default layer, ignoring triggers. Any hit means standing up would clip into
        /// geometry.
        /// </summary>
        private bool GetCanStand()
        {
            float height = IsCrouching ? CharacterController.height * 2f : CharacterController.height;

            RaycastHit raycastHit;
            bool castedTop = Physics.Raycast(Position, Vector3.up, out raycastHit, height, LayerMask.GetMask("Default"), QueryTriggerInteraction.Ignore);
            return !castedTop;
        }

        private void PlayPickupSound()
        {
            // Ses efektini oynatiyoruz.
            AudioClip sound = m_PickupSounds.Clips.GetRandomElement();
            Audio.PlayOneShot(sound);
        }

        private void PlayHurtSound()
        {
            AudioClip sound = m_HurtSounds.Clips.GetRandomElement();
            Audio.PlayOneShot(sound);
        }

        /// <summary>
        /// Does nothing when the camera already has this FOV. Otherwise it stops any running FOV
        /// animation, so only one drives the camera, and starts a new one at 150 per second.
        /// </summary>
        private void SetCameraFOV(float toFOV)
        {
            if (toFOV == Camera.fieldOfView)
            {
                return;
            }

            if (m_FOVCoroutine != null)
            {
                StopCoroutine(m_FOVCoroutine);
            }

            m_FOVCoroutine = StartCoroutine(SetFOV_Coroutine(toFOV, 150f));
        }

        /// <summary>
        /// Each frame moves by speed times deltaTime and clamps at the target with Min or Max, so
        /// the last step lands exactly on the target and the equality test ends the loop. For
        /// example, 60 to 90 at 150 per second and 60 fps takes 12 frames.
        /// </summary>
        private IEnumerator SetFOV_Coroutine(float toFOV, float speed = 150f)
        {
            while (Camera.fieldOfView != toFOV)
            {
                if (toFOV > Camera.fieldOfView)
                {
                    Camera.fieldOfView = Mathf.Min(Camera.fieldOfView + (Time.deltaTime * speed), toFOV);
                }
                else
                {
                    Camera.fieldOfView = Mathf.Max(Camera.fieldOfView - (Time.deltaTime * speed), toFOV);
                }

                yield return null;
            }

            m_FOVCoroutine = null;
        }

        /// <summary>
        /// Runs only while no camera is assigned. It takes the main camera, parents it at the
        /// camera holder's origin facing the holder's forward, activates it, and records its FOV as
        /// the default.
        /// </summary>
        private void AssignCamera()
        {
            if (Camera != null)
            {
                return;
            }

            Camera = UnityEngine.Camera.main;

            Camera.transform.SetParent(CameraHolder);
            Camera.gameObject.SetActive(true);
            Camera.transform.rotation = Quaternion.identity;
            Camera.transform.localPosition = Vector3.zero;

            Camera.transform.forward = CameraHolder.forward;

            m_DefaultFOV = Camera.fieldOfView;
        }

        /// <summary>
        /// Returns early unless the player has a melee weapon ID and the pickup's required items
        /// include it. In that case it plays a melee sound when one is available and triggers a
        /// melee attack.
        /// </summary>
        private void TryActivateMeleeWeaponToPickup(Pickup pickup)
        {
            if (this.Settings.MeleeWeaponID.IsNullOrEmpty())
            {
                return;
            }

            if (pickup.Settings.RequiredItems.SafeLength() == 0)
            {
                return;
            }

            if (!pickup.Settings.RequiredItems.Contains(this.Settings.MeleeWeaponID))
            {
                return;
            }

            AudioClip sound = m_MeleeSounds.Clips.GetRandomElement();
            if (sound != null)
            {
                Audio.PlayOneShot(sound);
            }

            PlayerController.AttackMelee();
        }

        /// <summary>
        /// Needs a prefab. The effect comes from the effect manager and is placed 0.5 units below
        /// the camera holder; its handle is kept for deactivation.
        /// </summary>
        private void ActivateParalyseEffect()
        {
            if (m_ParalyseEffectPrefab == null)
            {
                return;
            }

            m_ParalyseEffect = GameplayDirector.EffectManager.GetEffect(m_ParalyseEffectPrefab);
            m_ParalyseEffect.Activate(CameraHolder.position - Vector3.up * 0.5f);
        }

        /// <summary>
        /// Does nothing when no effect is active, so spawn and respawn call it whether or not the
        /// player was caught.
        /// </summary>
        private void DeactivateParalyseEffect()
        {
            if (m_ParalyseEffect == null)
            {
                return;
            }

            m_ParalyseEffect.Deactivate();
            m_ParalyseEffect = null;
        }

        private void SetGhostMode(bool isActive)
        {
            m_IsGhostMode = isActive;
        }
    }
}
