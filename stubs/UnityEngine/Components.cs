// Stand-in for the Unity engine: the built-in components and assets that the scripts hold.
using System.Linq;

namespace UnityEngine
{
	// A box centred on its object's position; the example sets its size.
	public class Collider : Component
	{
		/// <summary>
		/// Unity's base Collider has no size property; in Unity, BoxCollider carries it.
		/// </summary>
		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;

		public Collider collider => hitCollider;
	}

	// Orthographic only.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		/// <summary>
		/// Takes the first enabled camera whatever its tag, unlike Unity, which looks for an
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled);

		float HalfHeight => orthographicSize;
		float HalfWidth => orthographicSize * Screen.width / Screen.height;

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / (2 * HalfWidth) + 0.5f, local.y / (2 * HalfHeight) + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) =>
			transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2 * HalfWidth, (position.y - 0.5f) * 2 * HalfHeight, position.z);

		public Vector3 ScreenToWorldPoint(Vector3 position) =>
			ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

		public Ray ScreenPointToRay(Vector3 pos) => new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0)), transform.rotation * Vector3.forward);
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class AudioSource : Behaviour
	{
		bool playing;

		public bool isPlaying => playing;

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Plays nothing in this stub, unlike Unity, which plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}

	public class Animator : Behaviour
	{
		internal string state;

		public void Play(string stateName) { state = stateName; }
	}

	public class Sprite : Object
	{
		internal Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class TextAsset : Object
	{
		internal string content;

		public string text => content;
	}
}
