namespace ralnelin {
    using ralnelin.data;
    using ralnelin.ui;
    using ralnelin.util;
    using UnityEngine;

    /// <summary>
    /// Achievement scene controller.
    /// </summary>
    public class AchievementSceneController : MonoBehaviour {
        /// <summary>
        /// The tween name of moving up and down.
        /// </summary>
        private const string MovingUpDownTweenName = "MovingUpDown";

        /// <summary>
        /// The instance.
        /// </summary>
        private static AchievementSceneController instance;

        #region Public Fields

        /// <summary>
        /// The selected achivement object.
        /// </summary>
        public GameObject AchievementSidebar;
        /// <summary>
        /// achievementInfo is moved by the MoveUp and MoveDown events, separately from the
        /// sidebar's Show and Hide events.
        /// </summary>
        public GameObject achievementInfo;

        /// <summary>
        /// The selected achivement sprite.
        /// </summary>
        public UISprite AchievementSidebarSprite;

        /// <summary>
        /// The achivement title.
        /// </summary>
        public UILabel AchievementTitle;

        /// <summary>
        /// The achivement description.
        /// </summary>
        public UILabel AchievementDescription;

        /// <summary>
        /// The achivement shine.
        /// </summary>
        public UITexture AchievementShine;

        /// <summary>
        /// The achievement data.
        /// </summary>
        public AchievementData AchievementData;

		/// <summary>
		/// The toggle button group manager.
		/// </summary>
		public ToggleButtonGroupManager toggleButtonGroupManager;
		
		/// <summary>
		/// The Achivement Button Group Name Array.
		/// </summary>
		public string[] achivementButtonGroupNames;

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// The sprite alpha tween.
        /// </summary>
        private TweenAlpha spriteAlphaTween;

        /// <summary>
        /// Last selected achievement index by user.
        /// </summary>
        private int lastSelectedAchievementIndex;

        /// <summary>
        /// The sprite original position.
        /// </summary>
        private Vector3 spriteOriginalPosition;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static AchievementSceneController Instance {
            get {
                // This is set only by Awake and is never created lazily. It stays null until a
                // scene controller has awoken.
                return instance;
            }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Shows the achivement info.
        /// </summary>
        /// <param name="index">Index.</param>
        public void ShowAchivementInfo(int index) {
            // Indices at or past the list count are ignored.
            if (index < AchievementData.AchivementList.Count) {
                // Just show Achivement Info if click on other achivement.
                if (lastSelectedAchievementIndex != index) {
                    // Show Achiement Info if hidden.
                    if (lastSelectedAchievementIndex == -1) {
                        // -1 means the info panel is down, so it is raised only on the first
                        // selection.
                        TweenUtil.PlayiTweenEvent("MoveUp", true, achievementInfo);
                    }

                    lastSelectedAchievementIndex = index;

                    // Set Sprite.
                    AchievementSidebarSprite.spriteName = AchievementData.AchivementList[index].IconName;
                    // MakePixelPerfect resets the scale to the sprite's native size before it is
                    // doubled, so icons always show at twice that size, e.g. 64×64 becomes
                    // 128×128.
                    AchievementSidebarSprite.MakePixelPerfect();
                    AchievementSidebarSprite.transform.localScale = new Vector3(AchievementSidebarSprite.transform.localScale.x * 2.0f, AchievementSidebarSprite.transform.localScale.y * 2.0f, 1.0f);

                    // Set Image.
                    if (AchievementData.AchivementList[index].Unlock) {
                        AchievementSidebarSprite.color = Color.white;
                        AchievementShine.gameObject.SetActive(false);
                        // The bob is stopped and the sprite reset to its captured position before
                        // restarting. Otherwise the new tween would start from wherever the last
                        // one left it.
                        TweenUtil.PlayiTweenEvent(MovingUpDownTweenName, false, AchievementSidebarSprite.gameObject);
                        AchievementSidebarSprite.transform.localPosition = spriteOriginalPosition;
                        TweenUtil.PlayiTweenEvent(MovingUpDownTweenName, true, AchievementSidebarSprite.gameObject);
                    } else {
                        // Locked achievements show as a black silhouette with the shine and no
                        // bobbing.
                        AchievementSidebarSprite.color = Color.black;
                        AchievementShine.gameObject.SetActive(true);
                        TweenUtil.PlayiTweenEvent(MovingUpDownTweenName, false, AchievementSidebarSprite.gameObject);
                        AchievementSidebarSprite.transform.localPosition = spriteOriginalPosition;
                    }

                    // Set achivement description.
                    AchievementTitle.text = AchievementData.AchivementList[index].Title;
                    AchievementDescription.text = AchievementData.AchivementList[index].Description;

                    TweenUtil.PlayiTweenEvent("ShowSidebar", true, AchievementSidebar);
                    // The tween is reset before Play, so the fade runs from its start on every new
                    // selection.
                    spriteAlphaTween.Reset();
                    spriteAlphaTween.Play(true);
                } else {
                    // Clicking the selected achievement again closes the panel.
                    this.OnClickedModalSheet();
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        #region From MonoBehavior

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake() {
            instance = this;
            spriteAlphaTween = AchievementSidebarSprite.GetComponent<TweenAlpha>();
            // Captured in Awake before any tween moves the sprite; every reset returns to this
            // point.
            spriteOriginalPosition = AchievementSidebarSprite.transform.localPosition;
            // -1 marks that nothing is selected.
            lastSelectedAchievementIndex = -1;
            AchievementData.LoadData();
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        private void OnDestroy() {
            AchievementSidebar = null;
            AchievementSidebarSprite = null;
            AchievementTitle = null;
            AchievementDescription = null;
            AchievementShine = null;
            spriteAlphaTween = null;
        }
        #endregion From MonoBehavior

        /// <summary>
        /// Ons the clicked modal sheet.
        /// </summary>
        private void OnClickedModalSheet() {
            // MoveDown runs only when MoveUp has run, keeping the info panel's moves paired.
            if (lastSelectedAchievementIndex > -1) {
                TweenUtil.PlayiTweenEvent("MoveDown", true, achievementInfo);
            }
            lastSelectedAchievementIndex = -1;
            AchievementTitle.text = string.Empty;
            AchievementDescription.text = string.Empty;
            TweenUtil.PlayiTweenEvent("HideSidebar", true, AchievementSidebar);
            TweenUtil.PlayiTweenEvent(MovingUpDownTweenName, false, AchievementSidebarSprite.gameObject);
            AchievementSidebarSprite.transform.localPosition = spriteOriginalPosition;
			
			// Deselect toggle button.
			for (int i = 0, count = achivementButtonGroupNames.Length; i < count; i++)
			{
				// Toggles in every listed group are cleared, so no button stays selected after
				// closing.
				toggleButtonGroupManager.DeselectAllToggleButtons(achivementButtonGroupNames[i]);
			}
        }
        #endregion Private Methods
    } // End class
} // End namespace
