/*
 * Holds one pitch event: a note name and an octave number, plus a type and a start and end time,
 * with name and octave rejoinable as text.
 */
namespace ralnelin.template
{
    public class PitchData
    {
        public enum PitchType
        {
            Note,
            FreeNote
        }

        public PitchType pitchType;
        public float startTime;
        public float endTime;
        public string pitch;
        public int pitchLevel;

        /// <summary>
        /// Builds an untimed entry, typed FreeNote with start and end both zero.
        /// </summary>
        public PitchData(string pitch, int pitchLevel)
            : this(PitchType.FreeNote, pitch, pitchLevel, 0.0f, 0.0f)
        {
        }

        public PitchData(PitchType pitchType, string pitch, int pitchLevel, float startTime, float endTime)
        {
            this.pitchType = pitchType;
            this.startTime = startTime;
            this.endTime = endTime;
            this.pitch = pitch;
            this.pitchLevel = pitchLevel;
        }

        public string PitchOctave
        {
            // Concatenates name and octave, so "C#" with 4 gives "C#4"; SplitPitchOctave takes
            // such text apart again.
            get { return pitch + pitchLevel; }
        }
    }
}
