// Stand-in for Unity's time, input, settings, scenes and textures (blank: there is no renderer).
// Its upper-case members are its own: through them the host says what is held and what scenes are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { F11 }

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static readonly HashSet<KeyCode> Keys = new();
		public static readonly HashSet<string> Buttons = new();
		public static readonly bool[] Mouse = new bool[3];
		public static readonly List<Touch> Touches = new();
		public static Vector3 mousePosition { get; set; }
		static KeyCode[] lastKeys = { };
		static readonly bool[] lastMouse = new bool[3];
		static Vector3 lastMousePosition;

		public static bool GetKeyDown(KeyCode key) => Keys.Contains(key) && !lastKeys.Contains(key);
		public static bool GetButton(string buttonName) => Buttons.Contains(buttonName);
		public static bool GetMouseButton(int button) => Mouse[button];
		public static bool GetMouseButtonDown(int button) => Mouse[button] && !lastMouse[button];
		public static bool GetMouseButtonUp(int button) => !Mouse[button] && lastMouse[button];
		public static int touchCount => Touches.Count;
		public static Touch GetTouch(int index) => Touches[index];

		// The mouse's movement since the last frame, 0.1 a pixel; there are no other axes here.
		public static float GetAxis(string axisName) => axisName switch
		{
			"Mouse X" => (mousePosition.x - lastMousePosition.x) * 0.1f,
			"Mouse Y" => (mousePosition.y - lastMousePosition.y) * 0.1f,
			_ => 0
		};

		internal static void EndFrame()
		{
			lastKeys = Keys.ToArray();
			Mouse.CopyTo(lastMouse, 0);
			lastMousePosition = mousePosition;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process; Unity's PlayerPrefs are saved across runs.
		/// </summary>
		static readonly Dictionary<string, int> values = new();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Application
	{
		public static readonly List<Action> Scenes = new();
		public static bool Quitted;
		/// <summary>
		/// A fixed "."; Unity gives a folder of the application's own.
		/// </summary>
		public static string persistentDataPath => ".";
		public static int levelCount => Scenes.Count;
		public static int loadedLevel { get; private set; }

		public static void LoadLevel(int index)
		{
			foreach (var g in Engine.Objects.ToList())
				if (g)
					Object.Destroy(g);
			loadedLevel = index;
			Scenes[index]();
		}

		/// <summary>
		/// Only sets Quitted; Unity's Quit closes the player.
		/// </summary>
		public static void Quit() => Quitted = true;
	}

	public class Camera : Component
	{
		public RenderTexture targetTexture;
		public void Render() { }
	}

	public class Canvas : Component
	{
		public Camera worldCamera;
	}

	public class RenderTexture : Object
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		readonly int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY) { }

		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			new ImageWriter().WritePng(new byte[width * height * 3], width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}
}
