// Stand-in for the Unity engine's rendering and audio: renderers, TextMesh, Animator, Camera, Sprite, Material, AudioClip, AudioSource (state only, nothing is drawn or heard).
namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }

		public void SetTextureOffset(string name, Vector2 value)
		{
			if (name == "_MainTex")
				mainTextureOffset = value;
		}
	}

	public class Renderer : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
		[field: SerializeField] public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[field: SerializeField] public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		[field: SerializeField] public string text { get; set; }
	}

	// Play keeps the state played (an int as its text).
	public class Animator : Behaviour
	{
		[field: SerializeField] public float speed { get; set; } = 1;
		public string PlayedState { get; private set; }

		public void Play(string stateName) => PlayedState = stateName;
		public void Play(int stateNameHash) => PlayedState = stateNameHash.ToString();
	}

	public class Camera : Behaviour
	{
		[field: SerializeField] public float aspect { get; set; } = 16f / 9f;
		[field: SerializeField] public float orthographicSize { get; set; } = 5;

		// The first active, enabled camera whose GameObject is tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}
	}

	public class AudioClip : Object { }

	// Play/Stop keep whether it plays; PlayOneShot keeps the last clip played.
	public class AudioSource : Behaviour
	{
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public AudioClip LastOneShot { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => LastOneShot = clip;
	}
}
