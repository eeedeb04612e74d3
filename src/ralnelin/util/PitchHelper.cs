/*
 * Turns CSV grids into timed PitchData lists, looks up the entry playing at a given second, and
 * builds a sorted, duplicate-free list of the distinct pitches. It also analyses a Unity
 * AudioSource, finding the strongest spectrum bin as a frequency or the output level in decibels.
 * Frequencies map to note names through Lognote and Freq2Note. The CSV reader and SplitPitchOctave
 * both handle name-plus-octave text such as "C#4", the same form PitchData.PitchOctave produces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ralnelin.template;

namespace ralnelin.util
{
    public static class PitchHelper
    {
        /// <summary>
        /// Ascending order of the twelve names within one octave; SortPitchDatas ranks names by
        /// their index here.
        /// </summary>
        public static readonly List<string> ascendingOrderPitches = new List<string>()
        {
            "C",
            "C#",
            "D",
            "D#",
            "E",
            "F",
            "F#",
            "G",
            "G#",
            "A",
            "A#",
            "B"
        };

        public static List<PitchData> GetPitchDatas(string[,] csvGrid)
        {
            List<PitchData> pitchDatas = new List<PitchData>();
            // The grid is indexed [column, row], so GetLength(1) counts rows; row 0 is skipped as
            // a header.
            for (int csvRow = 1, rowCount = csvGrid.GetLength(1); csvRow < rowCount; csvRow++)
            {
                // Rows whose first column is null or empty are ignored, so blank lines leave no
                // entries.
                if (csvGrid[0, csvRow] != null && csvGrid[0, csvRow].Length > 0)
                {
                    string pitchType = csvGrid[0, csvRow];
                    string pitchOctave = csvGrid[1, csvRow];
                    // Only the exact text "Note" gives Note; any other value becomes FreeNote.
                    PitchData.PitchType pType = pitchType.Equals("Note") ? PitchData.PitchType.Note : PitchData.PitchType.FreeNote;
                    string pitch = "";
                    int pitchLevel = 0;
                    SplitPitchOctave(pitchOctave, out pitch, out pitchLevel);
                    // Times are divided by 1000, so a cell of 1500 becomes 1.5, matching the
                    // seconds that GetPitchData compares against.
                    float startTime = float.Parse(csvGrid[2, csvRow]) / 1000f;
                    float endTime = float.Parse(csvGrid[3, csvRow]) / 1000f;

                    PitchData pData = new PitchData(pType, pitch, pitchLevel, startTime, endTime);
                    pitchDatas.Add(pData);
                }
            }

            return pitchDatas;
        }

        public static PitchData GetPitchData(float seconds, List<PitchData> pitchDatas)
        {
            PitchData pitchData = null;
            for (int j = 0, dataSize = pitchDatas.Count; j < dataSize; j++)
            {
                // Both bounds are inclusive and the first match wins, so where spans overlap the
                // earlier entry in the list is returned; null means nothing covers that time.
                if (pitchDatas[j].startTime <= seconds && seconds <= pitchDatas[j].endTime)
                {
                    pitchData = pitchDatas[j];
                    break;
                }
            }

            return pitchData;
        }

        /// <summary>
        /// Insertion sort by octave, then by name order; output entries are new untimed copies.
        /// Example: D4, C4, C5 yields C4, D4, C5, because C4 lands before D4 and C5 finds nothing
        /// higher and is appended.
        /// </summary>
        public static List<PitchData> SortPitchDatas(List<PitchData> pitchDatas)
        {
            List<PitchData> sortedPitches = new List<PitchData>();
            for (int i = 0, size = pitchDatas.Count; i < size; i++)
            {
                string pitchOctave = pitchDatas[i].pitch + pitchDatas[i].pitchLevel;
                // Skips a pitch already present, so each name-and-octave appears once.
                if (!sortedPitches.Exists(p => p.PitchOctave.Equals(pitchOctave)))
                {
                    int insertIndex = -1;
                    for (int j = 0, sortedSize = sortedPitches.Count; j < sortedSize; j++)
                    {
                        int currentIndex = ascendingOrderPitches.IndexOf(pitchDatas[i].pitch);
                        int comparedIndex = ascendingOrderPitches.IndexOf(sortedPitches[j].pitch);

                        // Inserts before the first entry that has a higher octave, or the same
                        // octave and a name at or after this one.
                        if (sortedPitches[j].pitchLevel > pitchDatas[i].pitchLevel || (sortedPitches[j].pitchLevel >= pitchDatas[i].pitchLevel && comparedIndex >= currentIndex))
                        {
                            insertIndex = j;
                            break;
                        }
                    }

                    if (insertIndex > -1)
                        sortedPitches.Insert(insertIndex, new PitchData(pitchDatas[i].pitch, pitchDatas[i].pitchLevel));
                    else
                        sortedPitches.Add(new PitchData(pitchDatas[i].pitch, pitchDatas[i].pitchLevel));
                }
            }

            return sortedPitches;
        }

        public static void SplitPitchOctave(string pitchOctave, out string pitch)
        {
            int pitchLevel;
            SplitPitchOctave(pitchOctave, out pitch, out pitchLevel);
        }

        public static void SplitPitchOctave(string pitchOctave, out string pitch, out int pitchLevel)
        {
            // Walks back from the end over digits; for "C#4" it stops on '#' at index 1, and the
            // increment then makes 2.
            int octaveIndex = pitchOctave.Length - 1;
            for (; octaveIndex >= 0; octaveIndex--)
            {
                if ('0' > pitchOctave[octaveIndex] || pitchOctave[octaveIndex] > '9')
                {
                    break;
                }
            }

            octaveIndex++;
            pitch = pitchOctave.Substring(0, octaveIndex);
            // The text must end in digits, since Int32.Parse throws on an empty suffix; "A10"
            // gives "A" and 10.
            pitchLevel = Int32.Parse(pitchOctave.Substring(octaveIndex));
        }

        public static string GetPitchByFrequency(float frequency)
        {
            return Freq2Note(frequency);
        }

        public static float CalculatePitchFrequency(AudioSource audioSource)
        {
            int size = 8192;
            float[] spectrumData = new float[size];
            // Fills 8192 bins from channel 0 using a Blackman-Harris window.
            audioSource.GetSpectrumData(spectrumData, 0, FFTWindow.BlackmanHarris);

            int maxPeakIndex = 0;
            for (int i = 0, spectrumSize = spectrumData.Length; i < spectrumSize; ++i)
            {
                // The strict comparison keeps the lowest index among equal peaks; all-zero data
                // leaves index 0.
                if (spectrumData[i] > spectrumData[maxPeakIndex])
                    maxPeakIndex = i;
            }

            // Scales the bin index by a fixed step, so bin 100 gives 292.96875.
            float frequency = maxPeakIndex * 2.9296875f;

            return frequency;
        }

        public static float CalculateDecibel(AudioSource audioSource)
        {
            int size = 8192;
            float referenceValue = 0.1f;
            float[] outputData = new float[size];
            // Reads 8192 samples from channel 0 to compute their root mean square.
            audioSource.GetOutputData(outputData, 0);
            float rmsData = 0.0f;
            for (int j = 0, outputLength = outputData.Length; j < outputLength; ++j)
            {
                rmsData += outputData[j] * outputData[j];
            }

            float rms = Mathf.Sqrt(rmsData / size);
            // Level relative to 0.1, so an RMS of 0.1 gives 0 and 0.01 gives -20.
            float decibel = (20.0f * Mathf.Log10(rms / referenceValue));

            // Clamps the floor; silence makes Log10 of zero negative infinity, which also ends
            // here as -160.
            if (decibel < -160.0f)
                decibel = -160.0f;

            return decibel;
        }

        private static string Freq2Note(float freq)
        {
            //  private function to convert Frequency to standard Piano Key Note.
            string sNote = "";
            // The fractional part times 1200 gives cents above A; 440 gives 4.0 and 0 cents,
            // returning "A".
            float BaseLognote = Lognote(freq);
            float intpart = Mathf.Floor(BaseLognote);
            float cents = 1200.0f * (BaseLognote - intpart);                                                   //get the Cent difference between the peaks found and the root note
            string notes = "A A#B C C#D D#E F F#G G#";                                                  //string of our notes used for calculation of the full note based on the lognote
            float stepNote = 50;                                                                        //each step ie D# to E etc  in cents
            int NoteNumber = 2;                                                                         //count of each step, used to get the next note therefore starts at B
            if (cents < 50)
            {
                sNote = "A ";
            }
            else if (cents >= 1150)
            {
                // Within 50 cents below the next A it rounds up to A, with intpart advanced,
                // though the octave is not returned.
                sNote = "A ";
                cents = cents - 1200;
                intpart++;
            }
            else
            {
                // Each pass covers a 100-cent band starting at 50 and moves two characters along
                // the notes string. For 466.16 Hz, about 100 cents falls in the first band and
                // picks characters 2 and 3, "A#".
                for (int n = 1; n <= 11; n++)
                {                         // for each step between 50 cent marks check if the peaks cents in that range, if so set the note..
                    if (cents >= stepNote && cents < stepNote + 100)
                    {
                        sNote = notes[NoteNumber].ToString() + notes[NoteNumber + 1].ToString();
                        // After this, cents holds the offset from the matched note, roughly
                        // -50..+50, but it is not returned.
                        cents = cents - (n * 100);
                        break;
                    }
                    else
                    {
                        stepNote = stepNote + 100;
                        NoteNumber = NoteNumber + 2;
                    }
                }
            }

            // Names stored as a letter plus space, like "B ", lose the space here.
            sNote = sNote.TrimEnd();                                          // remove the space from the name
            return sNote;

        }

        private static float Lognote(float freq)
        {
            // Base-2 log of freq over 440, plus 4, so 880 gives 5 and 220 gives 3.
            return (Mathf.Log(freq) - Mathf.Log(440f)) / Mathf.Log(2f) + 4;
        }
    }
}
