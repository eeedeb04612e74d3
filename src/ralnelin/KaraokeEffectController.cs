/*
 * Plays pooled animation effects when the score controller reports a single perfect word or a
 * perfect or good combo. Start finds a ScoreController, subscribes a handler to each of its four
 * events and builds one pool per effect. Every handler goes through PlayFX, which takes a copy
 * from the matching pool, sets its position and scale and restarts its animation. If no
 * ScoreController exists, the component removes itself before any pool is made.
 */
using UnityEngine;

namespace ralnelin
{
    public class KaraokeEffectController : MonoBehaviour
    {
        /// <summary>
        /// These are keys into KaraokePool's shared dictionary, one per effect. Each must match
        /// between the CreatePool call in Start and the PlayFX call that spawns from it.
        /// </summary>
        private const string POOLNAME_FX_PERFECT = "POOLNAME_FX_PERFECT";
        private const string POOLNAME_FX_TENPERFECT = "POOLNAME_FX_TENPERFECT";
        private const string POOLNAME_FX_FIVEGOOD = "POOLNAME_FX_FIVEGOOD";
        private const string POOLNAME_FX_TWENTYGOOD = "POOLNAME_FX_TWENTYGOOD";
        
        public Transform timelineRoot;
        public Transform centerScreenRoot;
        public UILWFObject lwfResource_Perfect;
        public UILWFObject lwfResource_TenWordsPerfectCombo;
        public UILWFObject lwfResource_FiveWordsGoodCombo;
        public UILWFObject lwfResource_TwentyWordsGoodCombo;
        public UILWFObject lwfCriteriaBar;
        public float effectPositionZ;

        public KaraokeEffectController()
        {
        }

        private void Start()
        {
            ScoreController scoreController = FindObjectOfType<ScoreController>();
            
            if (scoreController == null)
            {
                // Only this component is destroyed, and the return skips all event subscriptions
                // and pool creation.
                Destroy(this);
                return;
            }
            
            scoreController.oneWordPerfectEvent += new System.Action(OneWordPerfectEvent);
            scoreController.tenWordsPerfectComboEvent += new System.Action(TenWordsPerfectComboEvent);
            scoreController.fiveWordsGoodComboEvent += new System.Action(FiveWordsGoodComboEvent);
            scoreController.twentyWordsGoodComboEvent += new System.Action(TwentyWordsGoodComboEvent);
            // The single-word effect gets three buffered copies under timelineRoot and each combo
            // effect gets two under centerScreenRoot. Spawns beyond these counts add copies to the
            // pool.
            KaraokePool.Instance.CreatePool<UILWFObject>(POOLNAME_FX_PERFECT, this.lwfResource_Perfect, 3, this.timelineRoot);
            KaraokePool.Instance.CreatePool<UILWFObject>(POOLNAME_FX_TENPERFECT, this.lwfResource_TenWordsPerfectCombo, 2, this.centerScreenRoot);
            KaraokePool.Instance.CreatePool<UILWFObject>(POOLNAME_FX_FIVEGOOD, this.lwfResource_FiveWordsGoodCombo, 2, this.centerScreenRoot);
            KaraokePool.Instance.CreatePool<UILWFObject>(POOLNAME_FX_TWENTYGOOD, this.lwfResource_TwentyWordsGoodCombo, 2, this.centerScreenRoot);
        }

        private void OneWordPerfectEvent()
        {
            PlayFX(POOLNAME_FX_PERFECT);
            // Only the single-perfect event blinks the criteria bar. The null checks allow the bar
            // or its movie to be absent.
            if (this.lwfCriteriaBar != null && this.lwfCriteriaBar.lwfObject != null)
            {
                this.lwfCriteriaBar.lwfObject.GotoAndPlayMovie("animation", "Blink", false);
            }
        }

        private void TenWordsPerfectComboEvent()
        {
            PlayFX(POOLNAME_FX_TENPERFECT);
        }

        private void FiveWordsGoodComboEvent()
        {
            PlayFX(POOLNAME_FX_FIVEGOOD);
        }

        private void TwentyWordsGoodComboEvent()
        {
            PlayFX(POOLNAME_FX_TWENTYGOOD);
        }

        private void PlayFX(string fxPoolName)
        {
            // The saved "ON_OFF_KARAOKE_LYRIC" value defaults to 1 when nothing was saved, so
            // effects play unless it was stored as 0.
            if (PlayerPrefs.GetInt("ON_OFF_KARAOKE_LYRIC", 1) == 0)
            {
                return;
            }
            
            UILWFObject effectObject = KaraokePool.Instance.SpawnPool<UILWFObject>(fxPoolName);
            // Position and scale are set on every spawn because a reused copy keeps whatever
            // transform it had. The position is local, so the effect sits at its pool parent's
            // origin, shifted only along z by effectPositionZ.
            effectObject.cachedTransform.localPosition = new Vector3(0f, 0f, this.effectPositionZ);
            effectObject.cachedTransform.localScale = new Vector3(0.67f, 0.67f, 0f);
            
            if (effectObject.lwfObject != null)
            {
                // Starts the "animation" movie from 0 so that a reused copy does not carry on from
                // where it stopped.
                effectObject.lwfObject.GotoAndPlayMovie("animation", 0, false);
            }
        }
    }
}
