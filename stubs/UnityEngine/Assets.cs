// Stand-in for the Unity engine: resources, textures, materials, meshes, physics, particles, audio and cameras.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object cached)) return cached;
			string full = Path.Combine(Host.resourcesPath, path);
			string folder = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(folder)) return null;
			string[] files = Directory.GetFiles(folder);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				Object asset = Path.GetFileNameWithoutExtension(file) == name ? Read(file, name) : null;
				if (asset is not null) return loaded[path] = asset;
			}
			return null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(loaded))
				if (ReferenceEquals(p.Value, assetToUnload)) loaded.Remove(p.Key);
		}

		internal static void Forget() { loaded.Clear(); }

		static Object Read(string file, string name)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
					return new Texture(name);
				case ".txt":
				case ".bytes":
					return new TextAsset { name = name, text = File.ReadAllText(file) };
				case ".prefab":
					GameObject g = new GameObject(name, false);
					foreach (string line in File.ReadAllLines(file))
					{
						string typeName = line.Trim();
						if (typeName.Length == 0 || typeName == "Transform") continue;
						Type type = FindType(typeName);
						if (type == null) Debug.LogError("Prefab " + name + " names no known component: " + typeName);
						else g.AddComponent(type);
					}
					return g;
			}
			return null;
		}

		static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}
	}

	/// <summary>
	/// Holds only a name in this stub, with no pixel data, unlike a Unity texture.
	/// </summary>
	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		Material own;

		public Material sharedMaterial { get; set; }

		public Material material
		{
			get
			{
				if (sharedMaterial is not null && !ReferenceEquals(sharedMaterial, own))
				{
					own = (Material)Instantiate(sharedMaterial);
					sharedMaterial = own;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		internal override void AfterClone() { own = null; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 velocity, angularVelocity;

		/// <summary>
		/// Moves only by a fixed downward pull of 9.81 and its velocity in this stub, without the
		/// collisions, drag or Physics.gravity setting that Unity applies.
		/// </summary>
		internal override void Tick(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
			transform.position += velocity * dt;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Only sets the flag in this stub; Unity's ParticleSystem starts emitting particles.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public static List<string> played = new List<string>();
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (clip is null) return;
			isPlaying = true;
			played.Add(clip.name);
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip is not null) played.Add(clip.name);
		}

		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
	}
}
