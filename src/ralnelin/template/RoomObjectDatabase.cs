/*
 * Groups an ID with its RoomObjectLocker buttons and game objects.
 */
using UnityEngine;
using System;
using ralnelin.ui;

namespace ralnelin.template{
	[Serializable()]
	public class RoomObjectDatabase {
		public string ID;
		public RoomObjectLocker[] Buttons;
		public GameObject[] Objects;
	}
}
