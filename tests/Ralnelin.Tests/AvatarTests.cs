/*
 * Follows the avatar photo from start to finish. A blue camera image is written as a PNG whose
 * path goes into RALNELIN_WEBCAM, the Avatar scene takes a shot through the green frame, and the
 * room scene must then show the blended picture and let its button hide and show the frame. Room
 * and Avatar build the two scenes, Picture makes the test images, and the environment variable is
 * put back afterwards.
 */
using System;
using System.IO;
using ralnelin.ui;
using UnityEngine;
using Xunit;

namespace Ralnelin.Tests
{
	public class AvatarTests : RoomWorldTest
	{
		const int W = 8, H = 6;

		/// <summary>A W×H picture: all of fill, or (fill transparent) a one-pixel opaque border.</summary>
		static Texture2D Picture(Color fill, bool border)
		{
			Texture2D t = new Texture2D(W, H);
			for (int y = 0; y < H; y++)
				for (int x = 0; x < W; x++)
					t.SetPixel(x, y, !border || x == 0 || y == 0 || x == W - 1 || y == H - 1 ? fill : new Color(0, 0, 0, 0));
			return t;
		}

		/// <summary>The room's avatar corner: the picture inside its frame object, and the on/off button.</summary>
		static void Room()
		{
			GameObject root = SceneRoot("Room objects");
			GameObject frame = RoomObject(root, "AvatarFrame");
			// Starts at scale one; turning the avatar off later must bring it to zero.
			frame.transform.localScale = Vector3.one;
			UIAvatarOnOffButton button = Button<UIAvatarOnOffButton>(root, "AvatarButton");
			button.RoomObject = frame;
			button.AvatarOnSpriteName = "avatar_on";
			button.AvatarOffSpriteName = "avatar_off";
			button.AvatarPicLoader = Child<AvatarPicLoader>(frame, "AvatarPicture");
			button.AvatarPicLoader.gameObject.AddComponent<UITexture>();
			button.transform.Find("Background").GetComponent<UISprite>().spriteName = "avatar_on";
			root.SetActive(true);
		}

		static void Avatar()
		{
			GameObject root = SceneRoot("Avatar");
			AvatarController avatar = Child<AvatarController>(root);
			avatar.upArrow = Empty(root, "Up");
			avatar.downArrow = Empty(root, "Down");
			avatar.dragblePanel = Child<UIDraggablePanel>(root, "Frames");
			avatar.dragblePanel.gameObject.AddComponent<UIPanel>();
			avatar.toRenderCamTexture = Child<UITexture>(root, "Preview");
			avatar.currentFrameTexture = Child<AvatarFrame>(root, "Frame");
			avatar.currentFrameTexture.gameObject.AddComponent<UITexture>();
			avatar.currentFrameTexture.TextureFrameResized = Picture(Color.red, true);
			avatar.photoTakenAudioPlayer = Child<PlayAndDestroyThemselfAudioPlayer>(root, "Shutter");
			avatar.photoTakenAudioPlayer.audio.playOnAwake = false;
			// 2000 samples at 8000 Hz make a quarter-second shutter sound.
			avatar.photoTakenAudioPlayer.audio.clip = AudioClip.Create("Shutter", 2000, 1, 8000, false, false);
			foreach (Color c in new[] { Color.red, Color.green })
			{
				// Named "Frame " plus the colour's string, the same expression the test uses to
				// find the green button.
				ButtonFrameChoose choose = Button<ButtonFrameChoose>(root, "Frame " + c);
				choose.tagetFrameTexture = choose.tagetFrameTextureResized = Picture(c, true);
				choose.targetFrame = avatar.currentFrameTexture;
			}
			UIButtonMessage shot = Button<UIButtonMessage>(root, "Shot");
			shot.target = avatar.gameObject;
			shot.functionName = "OnShotPhotoClick";
			root.SetActive(true);
		}

		[Fact]
		public void AShotBlendsTheChosenFrameOverThePhotoAndTheRoomShowsIt()
		{
			string camera = Path.Combine(DataPath, "camera.png");
			// Fully opaque blue, so every pixel the frame leaves clear must come out blue.
			File.WriteAllBytes(camera, Picture(Color.blue, false).EncodeToPNG());
			// Saved so that the finally block can restore it; a null value there removes the
			// variable again.
			string before = Environment.GetEnvironmentVariable("RALNELIN_WEBCAM");
			Environment.SetEnvironmentVariable("RALNELIN_WEBCAM", camera);
			try
			{
				Host.Scenes["Room objects"] = Room;
				Host.Scenes["Avatar"] = Avatar;

				// No photo yet: the room's avatar stays off, whatever is tapped.
				Application.LoadLevel("Room objects");
				Host.Run(0.5f);
				Assert.Null(GameObject.Find("AvatarPicture"));
				UICamera.Click(GameObject.Find("AvatarButton"));
				Host.Run(0.5f);
				Assert.Equal("avatar_off", GameObject.Find("AvatarButton").GetComponentInChildren<UISprite>().spriteName);
				Assert.Equal(Vector3.one, GameObject.Find("AvatarFrame").transform.localScale);

				Application.LoadLevel("Avatar");
				Host.Run(0.5f);
				Assert.IsType<WebCamTexture>(GameObject.Find("Preview").GetComponent<UITexture>().mainTexture);
				UICamera.Click(GameObject.Find("Frame " + Color.green));
				UICamera.Click(GameObject.Find("Shot"));
				// The shot writes Avatar.png into the data folder before the scene changes back.
				Assert.True(File.Exists(Path.Combine(DataPath, "Avatar.png")));
				Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.name == "Shutter(Clone)" && s.isPlaying);
				Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Room objects", 5f));
				Host.Run(0.5f);

				Texture2D shown = (Texture2D)GameObject.Find("AvatarPicture").GetComponent<UITexture>().mainTexture;
				Assert.Equal(new[] { W, H }, new[] { shown.width, shown.height });
				// (0,0) and (W-1,2) lie on the frame's border and take its green, while (3,2) is
				// inside, where the transparent frame lets the blue photo through.
				Assert.Equal(Color.green, shown.GetPixel(0, 0));
				Assert.Equal(Color.green, shown.GetPixel(W - 1, 2));
				Assert.Equal(Color.blue, shown.GetPixel(3, 2));

				GameObject button = GameObject.Find("AvatarButton");
				UICamera.Click(button);
				Host.Run(0.5f);
				Assert.Equal("avatar_off", button.GetComponentInChildren<UISprite>().spriteName);
				Assert.Equal(Vector3.zero, GameObject.Find("AvatarFrame").transform.localScale);
				UICamera.Click(button);
				Assert.Equal("avatar_on", button.GetComponentInChildren<UISprite>().spriteName);
				// Two more seconds let pending work run out before the error list is checked.
				Host.Run(2f);
				Assert.Empty(Host.Errors);
			}
			finally
			{
				Environment.SetEnvironmentVariable("RALNELIN_WEBCAM", before);
			}
		}
	}
}
