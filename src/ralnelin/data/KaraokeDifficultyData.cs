/*
 * Asset that only stores a list of KaraokeDifficulty entries, edited in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using ralnelin.template;

namespace ralnelin.data {
	public class KaraokeDifficultyData : ScriptableObject {
		public List<KaraokeDifficulty> karaokeDifficultyNoteOffsets = new List<KaraokeDifficulty>();
	}
}
