/*
 * Checks that a chart keeps its notes sorted by time as they are added, that a lookup by exact
 * time gives a note's index or -1, and that removing and clearing notes work.
 */
using UnityEngine;
using Xunit;

namespace Ralnelin.Tests
{
	public class ChartEditingTests : WorldTest
	{
		[Fact]
		public void NotesStayOrderedAndAreFoundAndRemovedByTime()
		{
			RhythmSongData chart = ScriptableObject.CreateInstance<RhythmSongData>();
			Assert.Equal(0, chart.AddNote(RhythmNote.NoteType.Tap, 2f));
			Assert.Equal(0, chart.AddNote(RhythmNote.NoteType.SwipeUp, 1f));
			Assert.Equal(2, chart.AddNote(RhythmNote.NoteType.HoldStart, 3f, 0.5f));
			// A note at a time already in the chart goes after the notes there. The tap at 2 s
			// sits at index 1, so the two-finger tap at 2 s lands at index 2.
			Assert.Equal(2, chart.AddNote(RhythmNote.NoteType.TwoFingerTap, 2f));

			Assert.Equal(new[] { 1f, 2f, 2f, 3f }, chart.Notes.ConvertAll(n => n.Time).ToArray());
			Assert.Equal(RhythmNote.NoteType.TwoFingerTap, chart.Notes[2].Type);
			Assert.Equal(0.5f, chart.Notes[3].Length);

			// With two notes at 2 s, the lookup gives the first of them.
			Assert.Equal(1, chart.GetNoteIndex(2f));
			Assert.Equal(-1, chart.GetNoteIndex(2.5f));
			Assert.Equal(-1, chart.GetNoteIndex(9f));

			// No note is at 2.5 s, so the index is -1. Removing index -1 leaves all four notes in
			// place.
			chart.RemoveNote(chart.GetNoteIndex(2.5f));
			Assert.Equal(4, chart.Notes.Count);
			chart.RemoveNote(chart.GetNoteIndex(1f));
			Assert.Equal(RhythmNote.NoteType.Tap, chart.Notes[0].Type);

			chart.ClearNotes();
			Assert.Empty(chart.Notes);
		}
	}
}
