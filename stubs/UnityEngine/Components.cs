// Stand-in for the Unity components and assets the scripts touch: Camera, Animator, AudioSource,
// AudioClip, Texture, GUITexture, Renderer, Material, Mesh and MeshFilter. Nothing is drawn or
// heard: sounds are printed, Animator values and texture offsets are kept and readable.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }

		/// <summary>A plain perspective with a 90 degree view, looking along z.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float depth = Math.Max(d.z, 0.01f);
			return new Vector3(Screen.width / 2f + d.x / depth * Screen.height / 2f, Screen.height / 2f + d.y / depth * Screen.height / 2f, d.z);
		}
	}

	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		/// <summary>FNV-1a: the same id for the same name on every run.</summary>
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			names[(int)h] = name;
			return (int)h;
		}

		public void SetBool(int id, bool value) { values[names[id]] = value; }
		public void SetFloat(int id, float value) { values[names[id]] = value; }
		public float GetFloat(int id) { return values.TryGetValue(names[id], out object v) ? (float)v : 0f; }

		public override string ToString()
		{
			var parts = new List<string>();
			foreach (KeyValuePair<string, object> p in values) parts.Add(p.Key + "=" + string.Format(CultureInfo.InvariantCulture, "{0}", p.Value));
			return string.Join(" ", parts);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[audio] {0} at volume {1}", clip == null ? "nothing" : clip.name, volume)); }
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0); }
	}

	public class Renderer : Component
	{
		public Material material;
		public Material[] materials { get { return new[] { material }; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
