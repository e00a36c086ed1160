// Stand-in for the Unity engine, not Unity itself: animator parameters, sound, images, downloads
// and UI, only as far as the game's scripts use them. A sound played, like any log, is one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class AnimatorControllerParameter
	{
		public string name;
	}

	// Holds the bool parameters that the host gives it
	public class Animator : Behaviour
	{
		public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
		HashSet<string> trueBools = new HashSet<string>();
		public int parameterCount => parameters.Length;
		public AnimatorControllerParameter GetParameter(int index) => parameters[index];
		public void SetBool(string name, bool value) => _ = value ? trueBools.Add(name) : trueBools.Remove(name);
		public bool GetBool(string name) => trueBools.Contains(name);
	}

	public class AudioClip
	{
		public string name;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() => Console.WriteLine("Play " + clip.name);
	}

	public class Texture2D
	{
		public string name;
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite
	{
		public string name;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
	}

	// Downloads at once, from an http(s) or file:// URL
	public class WWW
	{
		static HttpClient client = new HttpClient();
		Uri uri;
		byte[] bytes;
		public string error;

		public WWW(string url)
		{
			try
			{
				uri = new Uri(url);
				bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : client.GetByteArrayAsync(uri).Result;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);

		// A PNG's size from its header; other data gives Unity's 8 by 8 error image
		public Texture2D texture
		{
			get
			{
				bool png = bytes?.Length > 24 && Encoding.ASCII.GetString(bytes, 1, 3) == "PNG";
				return new Texture2D(png ? BigEndian(16) : 8, png ? BigEndian(20) : 8) { name = Path.GetFileName(uri.LocalPath) };
			}
		}

		int BigEndian(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class GUI
	{
		// True when this frame's click lies in position (GUI coordinates, origin top-left)
		public static bool Button(Rect position, string text)
		{
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			return Input.GetMouseButtonDown(0) && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f);
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}
}
