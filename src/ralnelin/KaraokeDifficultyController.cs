/*
 * Supplies the timing windows for perfect, great and good results for the current difficulty. Each
 * getter looks up KaraokeDifficultyData's offset table at index difficultyLevel on every call, so
 * a change to difficultyLevel takes effect immediately.
 */
using UnityEngine;

namespace ralnelin
{
    public class KaraokeDifficultyController : MonoBehaviour
    {
        /// <summary>
        /// KaraokeGameplay.Start sets this from its difficulty enum cast to int. A value outside
        /// the table's range makes every getter throw.
        /// </summary>
        public int difficultyLevel;

        /// <summary>
        /// Must be assigned before any getter runs, since the getters use it without a null check.
        /// </summary>
        public ralnelin.data.KaraokeDifficultyData KaraokeDifficultyData;

        public KaraokeDifficultyController()
        {
        }

        public int PerfectMinOffset
        {
            get {
                return this.KaraokeDifficultyData.karaokeDifficultyNoteOffsets[this.difficultyLevel].perfectMinOffset;
            }
        }

        public int PerfectMaxOffset
        {
            get {
                return this.KaraokeDifficultyData.karaokeDifficultyNoteOffsets[this.difficultyLevel].perfectMaxOffset;
            }
        }

        public int GreatMinOffset
        {
            get {
                return this.KaraokeDifficultyData.karaokeDifficultyNoteOffsets[this.difficultyLevel].greatMinOffset;
            }
        }

        public int GreatMaxOffset
        {
            get {
                return this.KaraokeDifficultyData.karaokeDifficultyNoteOffsets[this.difficultyLevel].greatMaxOffset;
            }
        }

        public int GoodMinOffset
        {
            get {
                return this.KaraokeDifficultyData.karaokeDifficultyNoteOffsets[this.difficultyLevel].goodMinOffset;
            }
        }

        public int GoodMaxOffset
        {
            get {
                return this.KaraokeDifficultyData.karaokeDifficultyNoteOffsets[this.difficultyLevel].goodMaxOffset;
            }
        }
    }
}
