/*
 * Builds the room customisation screen in code and drives it with simulated taps and reloads,
 * checking what each button shows, hides, colours and saves. RoomWorldTest gives the shared
 * pieces: an empty child, a room object hidden at scale 0 with ShowObject and HideObject tweens,
 * and a button with a collider, audio source and Background sprite. Room is registered as the
 * builder of the "Room objects" level, so every Reopen makes fresh objects, and whatever still
 * shows afterwards must come from saved choices. Tap and Reopen each wait 0.5 s, longer than every
 * 0.3 s tween and fade. The last two tests build their own small scenes for the object row and a
 * toggle group.
 */
using ralnelin;
using ralnelin.Common.NGUI;
using ralnelin.data;
using ralnelin.template;
using ralnelin.ui;
using UnityEngine;
using Xunit;

namespace Ralnelin.Tests
{
	/// <summary>What the room, avatar and record screens share: the analytics manager kept from the
	/// start, and the objects their buttons show and hide.</summary>
	public abstract class RoomWorldTest : WorldTest
	{
		/// <summary>
		/// Made outside any scene root, so it is not among the objects a scene builder makes.
		/// </summary>
		protected RoomWorldTest()
		{
			new GameObject("[ATInternet Manager]").AddComponent<ATInternetManager>();
		}

		/// <summary>
		/// Parents a bare object under parent and returns its Transform; the grid test nests two of
		/// these to make a slot that holds a scaled object.
		/// </summary>
		protected static Transform Empty(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go.transform;
		}

		/// <summary>A room object, hidden at scale 0, with the Show/HideObject tweens its buttons play.</summary>
		protected static GameObject RoomObject(GameObject parent, string name)
		{
			// Scale alone tells shown from hidden: the tests compare localScale with Vector3.one
			// and Vector3.zero.
			GameObject go = Empty(parent, name).gameObject;
			go.transform.localScale = Vector3.zero;
			// Each object gets two iTweenEvents, ShowObject scaling to one and HideObject scaling
			// to zero, each lasting 0.3 s.
			foreach (string tween in new[] { "ShowObject", "HideObject" })
			{
				iTweenEvent e = go.AddComponent<iTweenEvent>();
				e.tweenName = tween;
				e.Values["scale"] = tween == "ShowObject" ? Vector3.one : Vector3.zero;
				e.Values["time"] = 0.3f;
			}
			return go;
		}

		protected static T Button<T>(GameObject parent, string name) where T : Component
		{
			// The Background sprite is the first UISprite under the button, and it stays first
			// even after Room adds a Lock sprite, so GetComponentInChildren in the tests reads its
			// colour as the button's selected or plain look.
			T button = Child<T>(parent, name);
			button.gameObject.AddComponent<BoxCollider>();
			button.gameObject.AddComponent<AudioSource>();
			Child<UISprite>(button.gameObject, "Background");
			return button;
		}
	}

	public class RoomTests : RoomWorldTest
	{
		/// <summary>
		/// Selected colour given to the buttons; an unselected button is expected back at
		/// Color.white.
		/// </summary>
		static readonly Color On = Color.green;

		/// <summary>The "Room objects" scene: a placeable guitar, a frame slot with two pictures, two
		/// costumes for each of two characters, and the store locks when given.</summary>
		static void Room(StoreItemData store = null)
		{
			GameObject root = SceneRoot("Room objects");
			AchievementManager achievements = Child<AchievementManager>(root);
			achievements.AchievementData = ScriptableObject.CreateInstance<AchievementData>();
			// One controller is handed to every button in the scene.
			ButtonSelectedController saved = Child<ButtonSelectedController>(root);

			UIRoomObjectButton guitar = Button<UIRoomObjectButton>(root, "Guitar");
			// The group name also names the saved choice: the store test reads the key
			// Guitar01Group_BUTTON_GROUP.
			guitar.ButtonGroupEnum = UIRoomObjectButton.ButtonGroup.Guitar01Group;
			guitar.ButtonID = "Guitar";
			guitar.RoomObject = RoomObject(root, "GuitarObject");
			guitar.OnSelectColor = On;
			guitar.ButtonSelectedController = saved;

			// Both frame buttons share this object and its one Picture texture, so picking a
			// second frame replaces the first rather than adding another.
			GameObject frame = RoomObject(root, "FrameObject");
			UITexture picture = Fading(frame, "Picture");
			foreach (string id in new[] { "Frame_01", "Frame_02" })
			{
				UIInterchangeableRoomObjectButton b = Button<UIInterchangeableRoomObjectButton>(root, id);
				b.ButtonGroupEnum = UIInterchangeableRoomObjectButton.ButtonGroup.FrameObjectsGroup;
				// ButtonID and TextureName equal the object's name, so Find(id) reaches the button
				// and Shown reports that same id once its texture is on display.
				b.ButtonID = b.TextureName = id;
				b.Texture = picture;
				b.RoomObject = frame;
				b.ButtonSelectedController = saved;
			}

			UIWallPaperButton wallpaper = Button<UIWallPaperButton>(root, "Pattern_01");
			wallpaper.ButtonGroupEnum = UIInterchangeableRoomObjectButton.ButtonGroup.PatternObjectsGroup;
			wallpaper.ButtonID = wallpaper.TextureName = "Pattern_01";
			// The wallpaper has no room object, only a fading texture, so the tests read its
			// alpha: 1 when shown, 0 when gone.
			wallpaper.Texture = Fading(root, "Wallpaper");
			wallpaper.ButtonSelectedController = saved;

			foreach (string who in new[] { "Iris", "Auriana" })
			{
				// Each character has one texture shared by its two costume buttons, so only one
				// costume per character can be on at a time.
				UITexture dress = Fading(root, who);
				foreach (string id in new[] { who + "_01", who + "_02" })
				{
					UICostumeButton b = Button<UICostumeButton>(root, id);
					b.ButtonGroupEnum = who == "Iris" ? UICostumeButton.ButtonGroup.IrisCostumeGroup : UICostumeButton.ButtonGroup.AurianaCostumeGroup;
					b.ButtonID = b.TextureName = id;
					b.Texture = dress;
					b.OnSelectColor = On;
					b.ButtonSelectedController = saved;
				}
			}

			// Locks are built only when a store is passed; the first test's room has none.
			if (store != null)
			{
				RoomObjectsUnlockContoller unlock = Child<RoomObjectsUnlockContoller>(root);
				unlock.StoreItemData = store;
				unlock.RoomObjectDatabase = new RoomObjectDatabase[2];
				// Entry 0 is the first store item and locks Guitar; entry 1 is the second item and
				// locks Iris_01 and Iris_02.
				string[][] lockers = { new[] { "Guitar" }, new[] { "Iris_01", "Iris_02" } };
				for (int i = 0; i < 2; i++)
				{
					unlock.RoomObjectDatabase[i] = new RoomObjectDatabase { ID = store.StoreItemList[i].itemName, Buttons = new RoomObjectLocker[lockers[i].Length] };
					for (int j = 0; j < lockers[i].Length; j++)
					{
						// Found by name under the root, so the buttons above must already exist.
						GameObject button = root.transform.Find(lockers[i][j]).gameObject;
						RoomObjectLocker locker = button.AddComponent<RoomObjectLocker>();
						// Added after Background, so Background stays the first UISprite child.
						locker.LockerBackground = Child<UISprite>(button, "Lock");
						// The pressed look comes from a tab elsewhere; Iris_02 has its own as well.
						locker.AnimatedButton = Child<UIAnimatedButton>(root, lockers[i][j] + " tab");
						if (j == 1) button.AddComponent<UIAnimatedButton>();
						unlock.RoomObjectDatabase[i].Buttons[j] = locker;
					}
				}
			}
			// Activated last, so Awake and Start on the components see every field already set.
			root.SetActive(true);
		}

		static UITexture Fading(GameObject parent, string name)
		{
			UITexture texture = Child<UITexture>(parent, name);
			// The texture fades in from alpha 0 over 0.3 s, within the 0.5 s each tap waits.
			TweenAlpha fade = texture.gameObject.AddComponent<TweenAlpha>();
			fade.from = 0f;
			fade.duration = 0.3f;
			return texture;
		}

		/// <summary>
		/// GameObject.Find returns active objects only; hidden room objects stay active at scale 0,
		/// so they are still found.
		/// </summary>
		static GameObject Find(string name) { return GameObject.Find(name); }

		static void Tap(string name)
		{
			UICamera.Click(Find(name));
			// Half a second lets the 0.3 s tweens and fades finish before the next assertion.
			Host.Run(0.5f);
		}

		static void Reopen()
		{
			Application.LoadLevel("Room objects");
			Host.Run(0.5f);
		}

		/// <summary>
		/// Null means no texture was put on the object; otherwise it gives the texture's name,
		/// which the tests expect to equal the chosen button's id.
		/// </summary>
		static string Shown(string texture) { Texture t = Find(texture).GetComponent<UITexture>().mainTexture; return t == null ? null : t.name; }

		[Fact]
		public void ChoicesAreSavedAndComeBackWhenTheRoomOpensAgain()
		{
			Host.Scenes["Room objects"] = () => Room();
			Reopen();

			Tap("Guitar");
			// Frame_02 tapped after Frame_01 replaces it, as the Picture check after reopening
			// shows.
			Tap("Frame_01");
			Tap("Frame_02");
			Tap("Iris_02");
			Tap("Auriana_01");
			Tap("Pattern_01");
			Assert.Equal(Vector3.one, Find("GuitarObject").transform.localScale);
			Assert.Equal(Vector3.one, Find("FrameObject").transform.localScale);
			Assert.Equal(1f, Find("Picture").GetComponent<UITexture>().alpha);
			Assert.Equal(1f, Find("Wallpaper").GetComponent<UITexture>().alpha);
			// Iris_01 stays white: picking Iris_02 in the same group leaves only that one
			// selected.
			Assert.Equal(Color.white, Find("Iris_01").GetComponentInChildren<UISprite>().color);

			Reopen();
			// Everything below is read from a freshly built scene, so it shows what was saved.
			Assert.Equal(Vector3.one, Find("GuitarObject").transform.localScale);
			Assert.Equal(On, Find("Guitar").GetComponentInChildren<UISprite>().color);
			Assert.Equal(Vector3.one, Find("FrameObject").transform.localScale);
			Assert.Equal("Frame_02", Shown("Picture"));
			Assert.Equal("Iris_02", Shown("Iris"));
			Assert.Equal("Auriana_01", Shown("Auriana"));
			Assert.Equal(On, Find("Auriana_01").GetComponentInChildren<UISprite>().color);
			Assert.Equal("Pattern_01", Shown("Wallpaper"));

			// Tapping the frame and wallpaper shown, and the guitar placed, takes them away again, for good.
			Tap("Frame_02");
			Tap("Pattern_01");
			Tap("Guitar");
			Assert.Equal(0f, Find("Wallpaper").GetComponent<UITexture>().alpha);
			Assert.Equal(Vector3.zero, Find("FrameObject").transform.localScale);
			Assert.Equal(Vector3.zero, Find("GuitarObject").transform.localScale);
			// Switching back to Iris_01 is saved as well, as the check after the reopen shows.
			Tap("Iris_01");
			Reopen();
			Assert.Equal(Vector3.zero, Find("FrameObject").transform.localScale);
			Assert.Null(Shown("Picture"));
			Assert.Null(Shown("Wallpaper"));
			Assert.Equal(Vector3.zero, Find("GuitarObject").transform.localScale);
			Assert.Equal("Iris_01", Shown("Iris"));
			Assert.Equal("Auriana_01", Shown("Auriana"));

			// The cheer spawned by a placement plays in the next scene and then goes.
			Host.Run(2f);
			Assert.Null(Object.FindObjectOfType<AvatarCheering>());

			// A placement brought back by the room is no new one: no cheer, no placement click.
			Tap("Guitar");
			Tap("Frame_01");
			Reopen();
			Host.Run(2f);
			// Cleared after the placements' own reopen, so only the reload that brings them back
			// is checked.
			AndroidJavaObject.Calls.Clear();
			Reopen();
			Assert.Equal(Vector3.one, Find("GuitarObject").transform.localScale);
			Assert.Equal("Frame_01", Shown("Picture"));
			Assert.Null(Object.FindObjectOfType<AvatarCheering>());
			Assert.DoesNotContain(AndroidJavaObject.Calls, c => c.Contains("Object placed"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ItemsNotBoughtStayLockedAndBoughtOnesOpen()
		{
			// Two store items; only the second is marked sold, through the PlayerPrefs key set
			// before LoadSoldData runs.
			StoreItemData store = ScriptableObject.CreateInstance<StoreItemData>();
			store.storeItemList.Add(new StoreItemInfo { itemName = "GuitarItem" });
			store.storeItemList.Add(new StoreItemInfo { itemName = "IrisDressItem" });
			PlayerPrefs.SetInt("STOREITEM_SOLDIrisDressItem", 1);
			store.LoadSoldData();
			Host.Scenes["Room objects"] = () => Room(store);
			Reopen();

			// The unsold guitar shows its lock and its tab is disabled; the bought Iris_02 shows
			// no lock.
			Assert.True(Find("Guitar").GetComponent<RoomObjectLocker>().LockerBackground.enabled);
			Assert.False(Find("Iris_02").GetComponent<RoomObjectLocker>().LockerBackground.enabled);
			Assert.False(Find("Guitar tab").GetComponent<UIAnimatedButton>().enabled);
			Tap("Guitar");
			Tap("Iris_02");
			// A tap on a locked button does nothing: the guitar stays hidden, and nothing is saved
			// under its group's key, which reads back as an empty string.
			Assert.Equal(Vector3.zero, Find("GuitarObject").transform.localScale);
			Assert.Equal("", PlayerPrefs.GetString("Guitar01Group_BUTTON_GROUP"));
			Assert.Equal("Iris_02", Shown("Iris"));

			// Opening a lock again gives back both buttons it took.
			RoomObjectLocker iris = Find("Iris_02").GetComponent<RoomObjectLocker>();
			iris.IsLocked = true;
			iris.IsLocked = false;
			Assert.True(Find("Iris_02").GetComponent<UIAnimatedButton>().enabled);
			Assert.True(Find("Iris_02 tab").GetComponent<UIAnimatedButton>().enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheObjectRowSpacesShownObjectsPastHiddenOnes()
		{
			GameObject root = SceneRoot();
			UIRoomObjectGrid grid = Child<UIRoomObjectGrid>(root);
			grid.GapDistance = 1f;
			// Each slot holds an object whose x scale is its width: 2, 10 and 4.
			foreach (float width in new[] { 2f, 10f, 4f })
				Empty(Empty(grid.gameObject, "Slot").gameObject, "Object").localScale = new Vector3(width, 1f, 1f);
			// Hides the middle slot, the 10-wide one.
			grid.transform.GetChild(1).gameObject.SetActive(false);
			grid.RepositionNow = true;
			root.SetActive(true);
			Host.Step();
			// The expected 4 is half the first width (1) plus the gap (1) plus half the third
			// width (2); the hidden slot adds nothing.
			Assert.Equal(4f, grid.transform.GetChild(2).localPosition.x);
		}

		[Fact]
		public void AToggleGroupKeepsOneSelection()
		{
			GameObject root = SceneRoot();
			HilightSelectedButton[] tabs = new HilightSelectedButton[4];
			for (int i = 0; i < 4; i++)
			{
				tabs[i] = Child<HilightSelectedButton>(root, "Tab" + i);
				tabs[i].gameObject.AddComponent<UISprite>();
				// Tabs 0 to 2 share one group; tab 3 is alone in another.
				tabs[i].GroupName = i < 3 ? "Tabs" : "Other";
				tabs[i].SelectedColor = On;
			}
			root.SetActive(true);
			Host.Step();

			// Clicks go to 3, then 1, then 2 twice: selecting 2 drops 1, a second click on 2 keeps
			// it selected, and tab 3 in its own group is untouched.
			UICamera.Click(tabs[3].gameObject);
			UICamera.Click(tabs[1].gameObject);
			UICamera.Click(tabs[2].gameObject);
			UICamera.Click(tabs[2].gameObject);
			bool[] selected = System.Array.ConvertAll(tabs, t => t.Selected);
			Assert.Equal(new[] { false, false, true, true }, selected);
			Assert.Equal(new[] { Color.white, Color.white, On, On }, System.Array.ConvertAll(tabs, t => t.Sprite.color));
			Assert.Empty(Host.Errors);
		}
	}
}
