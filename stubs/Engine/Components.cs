// Stand-in for UnityEngine's components and assets: Camera, Collider2D, BoxCollider, Renderer, Material, SpriteRenderer, Sprite, TextAsset, Texture/Texture2D, AudioClip, AudioSource, ParticleSystem.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize { get; set; } = 5f;

		// The Camera on the active object named "Main Camera".
		public static Camera main
		{
			get
			{
				// Finds the camera by object name; Unity instead returns the first enabled camera
				// tagged MainCamera.
				GameObject go = GameObject.Find("Main Camera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Returns the point unchanged here, and WorldToScreenPoint below does the same; Unity
			// maps between screen pixels and world space through the camera's projection.
			return position;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider : Component
	{
		public Vector3 size { get; set; }
	}

	public class Renderer : Component
	{
		Material mat;

		public Material material
		{
			get { return mat ?? (mat = new Material()); }
		}
	}

	public class Material : Object
	{
		public int renderQueue { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}

	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text
		{
			get { return content; }
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Reads the size of PNG (IHDR) or JPEG (SOFn) bytes; false for anything else.
		public bool LoadImage(byte[] data)
		{
			if (data == null)
				return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'
				&& data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
			{
				width = Big(data, 16, 4);
				height = Big(data, 20, 4);
				return true;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = Big(data, i + 5, 2);
						width = Big(data, i + 7, 2);
						return true;
					}
					i += 2 + Big(data, i + 2, 2);
				}
			}
			return false;
		}

		static int Big(byte[] d, int at, int n)
		{
			int v = 0;
			for (int k = 0; k < n; k++)
				v = (v << 8) | d[at + k];
			return v;
		}
	}

	public class AudioClip : Object
	{
	}

	// Plain: logs "[sound] ..." and keeps its state; plays no audio.
	public class AudioSource : Behaviour
	{
		float startedAt;
		bool playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;

		public bool isPlaying
		{
			// Stays true until Stop even for a non-looping clip; Unity's isPlaying turns false
			// once the clip ends.
			get { return playing; }
		}

		public float time
		{
			get { return playing ? Time.time - startedAt : 0f; }
		}

		public void Play()
		{
			Console.WriteLine("[sound] play " + ClipName(clip));
			playing = true;
			startedAt = Time.time;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Console.WriteLine("[sound] oneshot " + ClipName(oneShot));
		}

		public void Stop()
		{
			Console.WriteLine("[sound] stop " + ClipName(clip));
			playing = false;
		}

		public void GetOutputData(float[] samples, int channel)
		{
			// Only zeroes the buffer; Unity fills it with the samples that are playing.
			Array.Clear(samples, 0, samples.Length);
		}

		static string ClipName(AudioClip c)
		{
			return c == null ? "(none)" : c.name;
		}
	}

	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}
