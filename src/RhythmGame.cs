/*
 * Stores a song's audio clip, tempo settings, name, artist, a facial-data text asset and a list of
 * notes as a Unity asset. AddNote keeps Notes in ascending Time order, and GetNoteIndex relies on
 * that order to stop early. RemoveNote and ClearNotes edit the same list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;




[System.Serializable]
public class RhythmSongData : ScriptableObject
{
    public AudioClip SongClip;

    [SerializeField] private float bpm;
    public float Bpm
    {
        set { bpm = value; }
        get { return bpm; }
    }
    [SerializeField] private int bpmMultiplier;
    public int BpmMultiplier
    {
        set { bpmMultiplier = value; }
        get { return bpmMultiplier; }
    }
    [SerializeField] private float bpmStartOffset;
    public float BpmStartOffset
    {
        set { bpmStartOffset = value; }
        get { return bpmStartOffset; }
    }

    [SerializeField] private float songSpeed;
    public float SongSpeed
    {
        set { songSpeed = value; }
        get { return songSpeed; }
    }
    [SerializeField] private string songName;
    public string SongArtist
    {
        set { songArtist = value; }
        get { return songArtist; }
    }
    [SerializeField] private string songArtist;
    public string SongName
    {
        set { songName = value; }
        get { return songName; }
    }

    /// <summary>
    /// Hidden in the inspector but still serialized as a public field; AddNote keeps it in
    /// ascending Time order.
    /// </summary>
    [HideInInspector]
    public List<RhythmNote> Notes = new List<RhythmNote>();

    [SerializeField] private TextAsset facialDatabase;
    public TextAsset FacialDatabase
    {
        set { facialDatabase = value; }
        get { return facialDatabase; }
    }

    public RhythmSongData()
    {

    }

    public void PrintNote()
    {
        if (Notes == null)
            Debug.Log("Null");
        else
            Debug.Log(Notes.Count);
    }

    /// <summary>
    /// Returns the first index whose Time exactly equals time, or -1 once a later note or the end
    /// of the list is reached; exact float equality means callers must pass a stored Time value.
    /// </summary>
    public int GetNoteIndex(float time)
    {
        for (int i = 0; i < Notes.Count; i++)
        {
            if (Notes[i].Time < time)
                continue;

            if (Notes[i].Time == time)
                return i;

            if (Notes[i].Time > time)
                return -1;
        }
        return -1;
    }

    public void RemoveNote(int index)
    {
        // Out-of-range indices, including the -1 from GetNoteIndex, are ignored.
        if (index < 0 || index >= Notes.Count)
            return;

        Notes.Remove(Notes[index]);
    }

    public int AddNote(RhythmNote.NoteType noteType, float time, float length = 0)
    {
        RhythmNote newNote = new RhythmNote();
        newNote.Type = noteType;
        newNote.Time = time;
        newNote.Length = length;

        // Inserts before the first strictly later note, so a note with a tied time goes after the
        // existing ones: with times 1, 2, 2, 3, adding at time 2 returns index 3.
        for (int i = 0; i < Notes.Count; i++)
        {
            if (Notes[i].Time > time)
            {
                Notes.Insert(i, newNote);
                return i;
            }
        }

        Notes.Add(newNote);

        Debug.Log("After Add = " + Notes.Count);
        return Notes.Count-1;
    }

    public void ClearNotes()
    {
        Notes.Clear();
    }
}

[System.Serializable]
public class RhythmNote
{
    public enum NoteType
    {
        Tap,
        TwoFingerTap,
        HoldStart,
        HoldEnd,
        SwipeUp,
        SwipDown
    }

    public NoteType Type;
    public float Time;
    /// <summary>
    /// Stays 0 unless set; AddNote copies its length argument here.
    /// </summary>
    public float Length = 0;
}
