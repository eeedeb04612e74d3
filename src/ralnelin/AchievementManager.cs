namespace ralnelin {
    using System;
    using ralnelin.data;
    using UnityEngine;

    /// <summary>
    /// Achievement manager monobehavior to check whether a player has newly accomplish an achievement and save achivements.
    /// </summary>
    public class AchievementManager : MonoBehaviour {
        /// <summary>
        /// The instance.
        /// </summary>
        private static AchievementManager instance;

        #region Public Fields

        /// <summary>
        /// The achievement unlock queue.
        /// </summary>
        public AchievementUnlockQueue AchievementUnlockQueue;

        /// <summary>
        /// The achievement data.
        /// </summary>
        public AchievementData AchievementData;

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// The is achievement accomplish methods array.
        /// </summary>
        private Func<bool>[] isAchievementAccomplishMethods;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static AchievementManager Instance {
            get {
                if (instance == null) {
                    // This is created on demand when no manager exists yet. Unlike the ATInternet
                    // manager, it does not survive scene loads.
                    instance = new GameObject("[Achievement Unlock Checker]").AddComponent<AchievementManager>();
				}
				
                return instance;
            }
        }

        #endregion Public Properties

        #region Private Methods

        #region From MonoBehavior

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake() {
            instance = this;
            // A manager made on demand by Instance has no data set, so it takes the shipped one.
            if (AchievementData == null) AchievementData = Resources.Load<AchievementData>("AchievementData");

            // Entry i checks the achievement with index i, which also names the pref key
            // "ACHIEVEMENT_i". The order must match AchievementData's lists.
            isAchievementAccomplishMethods = new Func<bool>[] {
                AchievementData.IsAccomplishAchievement01,
                AchievementData.IsAccomplishAchievement02,
                AchievementData.IsAccomplishAchievement03,
                AchievementData.IsAccomplishAchievement04,
                AchievementData.IsAccomplishAchievement05,
                AchievementData.IsAccomplishAchievement06,
                AchievementData.IsAccomplishAchievement07,
                AchievementData.IsAccomplishAchievement08,
                AchievementData.IsAccomplishAchievement09,
                AchievementData.IsAccomplishAchievement10,
                AchievementData.IsAccomplishAchievement11,
                AchievementData.IsAccomplishAchievement12,
                AchievementData.IsAccomplishAchievement13,
                AchievementData.IsAccomplishAchievement14,
                AchievementData.IsAccomplishAchievement15
            };

            // Loaded after the delegates are built; the checks are only invoked later, from
            // CheckAccomplishAchievements.
            AchievementData.LoadData();
		}
        #endregion MonoBehavior

        #endregion Private Methods
		
        #region Public Mtthods
		
        /// <summary>
        /// Checks the accomplish achievements.
        /// </summary>
        public void CheckAccomplishAchievements() {
            // The loop is bounded by the English list count, so that list may hold no more entries
            // than this method array, currently 15.
            for (int i = 0, count = AchievementData.AchievementsEnglishVersion.Count; i < count; i++) {
                // Unlocked achievements are skipped, so each index is queued and posted at most
                // once while its saved flag stays 1.
                if (!IsAchievementAlreadyAccomplished(i)) {
                    bool isAccomplish = isAchievementAccomplishMethods[i]();
                    // Queued for the popup first, then saved. Both happen in the same call, so a
                    // newly unlocked index is never saved without being queued.
                    if (isAccomplish) {
                        // Add to queue to show popup; a manager made on demand has no queue to show it.
                        if (AchievementUnlockQueue != null) AchievementUnlockQueue.UnlockedAchievements.Add(i);

                        // Save status.
                        SetAchievementAccomplishment(i, true);
						
						// Debug.
						Debug.Log("Accomplish achievement " + i);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether an achievement is already accomplished.
        /// </summary>
        /// <returns><c>true</c> if an achievement is already accomplished; otherwise, <c>false</c>.</returns>
        /// <param name="achievementIndex">Achievement index.</param>
        public bool IsAchievementAlreadyAccomplished(int achievementIndex) {
            // 1 means unlocked; 0 or a missing key means locked, e.g. "ACHIEVEMENT_3" absent reads
            // as locked.
            return PlayerPrefs.GetInt("ACHIEVEMENT_" + achievementIndex, 0) == 1;
        }

        /// <summary>
        /// Determines whether the achievement with specified index is accomplished.
        /// </summary>
        /// <returns><c>true</c> if the achievement with specified index is accomplished; otherwise, <c>false</c>.</returns>
        /// <param name="achievementIndex">Achievement index.</param>
        /// <param name="isAccomplish"><c>true</c> If is accomplish; otherwise, <c>false</c>.</param>
        public void SetAchievementAccomplishment(int achievementIndex, bool isAccomplish) {
            PlayerPrefs.SetInt("ACHIEVEMENT_" + achievementIndex, isAccomplish ? 1 : 0);
            // Saving is flushed immediately, so an unlock survives the app being killed before a
            // normal quit.
            PlayerPrefs.Save();
			
			// Only unlocking posts to the social hub; clearing a flag posts nothing.
			if (isAccomplish)
			{
				// Post achievement to the social hub.
				SocialHub.Instance.PostAchievementByIndex(achievementIndex);
			}
        }

        #endregion Public Mtthods
    } // End class
} // End namespace
