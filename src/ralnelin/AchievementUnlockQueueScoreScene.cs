/*
 * Shows queued achievement popups on the score scene as the base queue does, and also calls the
 * score scene manager's FlushWaitingTime when a popup spawns. It gives each popup that same method
 * as its OnBeforeDestroyAchievementUnlockPopup callback.
 */
namespace ralnelin {
    using ralnelin.scene;
    using ralnelin.ui;
    using ralnelin.util;
    using UnityEngine;

    /// <summary>
    /// Achievement unlock queue for combine and rhythm game score Scene.
    /// </summary>
    public class AchievementUnlockQueueScoreScene : AchievementUnlockQueue {
        /// <summary>
        /// The score scene manager.
        /// </summary>
        public ScoreSceneManager ScoreSceneManager;
			
        /// <summary>
        /// Spawns the achievement unlock popup.
        /// </summary>
        /// <param name="achievementIndex">Achievement index.</param>
        protected override void SpawnAchievementUnlockPopup(int achievementIndex) {
            // Out-of-range indices are dropped silently; the base Update removes them from the
            // queue all the same.
            if (0 <= achievementIndex && achievementIndex < this.AchievementData.AchivementList.Count) {
                this.ScoreSceneManager.FlushWaitingTime();
				
                var achievementUnlockPopup = Instantiate(this.AchievementUnlockPopupPrefab) as AchievementUnlockPopup;
                achievementUnlockPopup.transform.parent = this.ParentObject;
                achievementUnlockPopup.transform.localPosition = this.AchievementUnlockPopupLocalPosition;
                achievementUnlockPopup.transform.localScale = Vector3.one;
				
                // Show Icon.
                achievementUnlockPopup.ShowAchievementIcon(achievementIndex);
                achievementUnlockPopup.OnBeforeDestroyAchievementUnlockPopup = this.ScoreSceneManager.FlushWaitingTime;
				
                // Modify show popup move to.
                var tweenEvent = TweenUtil.GetiTweenEvent("Move", achievementUnlockPopup.gameObject);
                var showPosition = (Vector3)tweenEvent.Values["position"];
                // The Move tween's target becomes a point 50 units below the spawn position; a
                // spawn at (0, 200, 0) moves to (0, 150, 0).
                showPosition = new Vector3(this.AchievementUnlockPopupLocalPosition.x, this.AchievementUnlockPopupLocalPosition.y - 50.0f, this.AchievementUnlockPopupLocalPosition.z);
                tweenEvent.Values["position"] = showPosition;

                // Show Popup.
                achievementUnlockPopup.ShowPopup();
				
                // AutoHide.
                var autoHide = achievementUnlockPopup.gameObject.AddComponent<WaitAndExecuteFunction>();
                // The WaitAndExecuteFunction added to the popup sends it HidePopup after LifeTime
                // seconds.
                autoHide.FunctionType = FunctionType.SendMessage;
                autoHide.MessageTarget = achievementUnlockPopup.gameObject;
                autoHide.MethodName = "HidePopup";
                autoHide.Delay = this.LifeTime;
            }
        }
    } // End class
} // End namespace
