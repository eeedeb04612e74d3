namespace ralnelin {
    using System.Collections.Generic;
    using ralnelin.data;
    using ralnelin.ui;
    using ralnelin.util;
    using UnityEngine;

    /// <summary>
    /// Achievement unlock queue.
    /// </summary>
    public class AchievementUnlockQueue : MonoBehaviour {
        /// <summary>
        /// The initial start delay.
        /// </summary>
        public float InitialStartDelay;

        /// <summary>
        /// The spawn delay.
        /// </summary>
        public float SpawnDelay;

        /// <summary>
        /// The life time.
        /// </summary>
        public float LifeTime;

        /// <summary>
        /// The unlocked achievements.
        /// </summary>
        public List<int> UnlockedAchievements;

        /// <summary>
        /// The parent object.
        /// </summary>
        public Transform ParentObject;

        /// <summary>
        /// The achievement unlock popup local position.
        /// </summary>
        public Vector3 AchievementUnlockPopupLocalPosition;

        /// <summary>
        /// The achievement unlock popup prefab.
        /// </summary>
        public AchievementUnlockPopup AchievementUnlockPopupPrefab;

        /// <summary>
        /// The achievement data.
        /// </summary>
        public AchievementData AchievementData;

        #region Protected Fields
	
        /// <summary>
        /// The initial start delay counter.
        /// </summary>
        protected float initialStartDelayCounter;

        /// <summary>
        /// The spawn delay counter.
        /// </summary>
        protected float spawnDelayCounter;

        #endregion
	
        #region Unity Functions
        /// <summary>
        /// Awake this instance.
        /// </summary>
        protected virtual void Awake() {
            // No spawn delay for the first popup.
            this.spawnDelayCounter = this.SpawnDelay;			
        }
		
        /// <summary>
        /// Update this instance.
        /// </summary>
        protected virtual void Update() {
            // The counter runs from scene start. No popup appears before InitialStartDelay seconds
            // have passed.
            this.initialStartDelayCounter += Time.deltaTime;
            if (this.InitialStartDelay < this.initialStartDelayCounter) {
                if (this.UnlockedAchievements.Count > 0) {
                    // This timer advances only while the queue is non-empty. Awake primes it to
                    // SpawnDelay, so the first popup shows on the first frame after the start
                    // delay. After each spawn it restarts from 0, e.g. SpawnDelay 2 gives popups
                    // about 2 seconds apart.
                    this.spawnDelayCounter += Time.deltaTime;
                    if (this.SpawnDelay < this.spawnDelayCounter) {
                        this.spawnDelayCounter = 0.0f;
						
                        // First in, first out. The index is removed even when the spawn rejects it
                        // as out of range.
                        int achievementIndex = this.UnlockedAchievements[0];
                        this.SpawnAchievementUnlockPopup(achievementIndex);
						
                        this.UnlockedAchievements.RemoveAt(0);
                    }
                }
            }
        }
        #endregion

        #region Protected Functions
        /// <summary>
        /// Spawns the achievement unlock popup.
        /// </summary>
        /// <param name="achievementIndex">Achievement index.</param>
        protected virtual void SpawnAchievementUnlockPopup(int achievementIndex) {
            // Out-of-range indices are dropped without showing anything.
            if (0 <= achievementIndex && achievementIndex < this.AchievementData.AchivementList.Count) {
                var achievementUnlockPopup = Instantiate(this.AchievementUnlockPopupPrefab) as AchievementUnlockPopup;
                // Unity keeps the world transform when reparenting, so the local position and
                // scale are set after the parent.
                achievementUnlockPopup.transform.parent = this.ParentObject;
                achievementUnlockPopup.transform.localPosition = this.AchievementUnlockPopupLocalPosition;
                achievementUnlockPopup.transform.localScale = Vector3.one;
				
                // Show Icon.
                achievementUnlockPopup.ShowAchievementIcon(achievementIndex);
				
                // Modify show popup move to.
                iTweenEvent tweenEvent = TweenUtil.GetiTweenEvent("Move", achievementUnlockPopup.gameObject);
                // The prefab's "Move" event must hold a Vector3 under "position". Its target
                // becomes 50 units below the spawn point, e.g. spawn y 300 slides to y 250.
                Vector3 showPosition = (Vector3)tweenEvent.Values["position"];
                showPosition = new Vector3(this.AchievementUnlockPopupLocalPosition.x, this.AchievementUnlockPopupLocalPosition.y - 50.0f, this.AchievementUnlockPopupLocalPosition.z);
                tweenEvent.Values["position"] = showPosition;

                // Show Popup.
                achievementUnlockPopup.ShowPopup();
				
                // AutoHide.
                WaitAndExecuteFunction autoHide = achievementUnlockPopup.gameObject.AddComponent<WaitAndExecuteFunction>();
                // After LifeTime seconds, HidePopup is sent to the popup's own GameObject.
                autoHide.FunctionType = FunctionType.SendMessage;
                autoHide.MessageTarget = achievementUnlockPopup.gameObject;
                autoHide.MethodName = "HidePopup";
                autoHide.Delay = this.LifeTime;
            }
        }
        #endregion

    } // End class
} // End namespace
