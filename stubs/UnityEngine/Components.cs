// Stand-in for Unity's built-in components: Camera, Rigidbody, Collider, FixedJoint, Animator,
// AudioSource, Renderer, SpriteRenderer, ParticleSystem, and the assets Material and AudioClip.
// Nothing is simulated or drawn; each keeps what the scripts set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public const float ScreenWidth = 640, ScreenHeight = 960, FieldOfView = 60;

		// Perspective from the camera's position and yaw on a fixed portrait screen; z is the distance
		// in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float halfHeight = (float)Math.Tan(FieldOfView / 2 * Mathf.Deg2Rad) * screen.z;
			float right = (screen.x / ScreenWidth * 2 - 1) * halfHeight * ScreenWidth / ScreenHeight;
			float up = (screen.y / ScreenHeight * 2 - 1) * halfHeight;
			float yaw = transform.localEulerAngles.y * Mathf.Deg2Rad;
			Vector3 local = new Vector3(right * Mathf.Cos(yaw) + screen.z * Mathf.Sin(yaw), up, -right * Mathf.Sin(yaw) + screen.z * Mathf.Cos(yaw));
			return transform.position + local;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public Quaternion rotation
		{
			get { return Quaternion.identity; }
			set { transform.localEulerAngles = value.eulerAngles; }
		}
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject { get; private set; }
		public ContactPoint[] contacts { get; private set; }

		public Collision(GameObject other, Vector3 normal)
		{
			gameObject = other;
			contacts = new[] { new ContactPoint { normal = normal } };
		}
	}

	public class FixedJoint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, bool> Bools = new Dictionary<string, bool>();
		public List<string> Triggers = new List<string>();
		public float speed { get; set; } = 1;
		public void SetBool(string name, bool value) { Bools[name] = value; }
		public bool GetBool(string name) { return Bools.TryGetValue(name, out bool b) && b; }
		public void SetTrigger(string name) { Triggers.Add(name); }

		internal override void Cloned(Dictionary<Object, Object> map)
		{
			Bools = new Dictionary<string, bool>(Bools);
			Triggers = new List<string>(Triggers);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { Debug.Log("sound " + (clip == null ? "(none)" : clip.name)); }
	}

	public class Material : Object
	{
		public readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>();
		public readonly Dictionary<string, Vector2> TextureOffsets = new Dictionary<string, Vector2>();
		public void SetColor(string name, Color color) { Colors[name] = color; }
		public void SetTextureOffset(string name, Vector2 offset) { TextureOffsets[name] = offset; }
	}

	public class Renderer : Component
	{
		Material sharedMaterial;
		public bool enabled { get; set; } = true;
		public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer { }

	public class ParticleSystem : Component { }
}
