// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
// Nothing is drawn: renderers, materials and cameras keep their state, and cameras convert between
// screen, viewport and world space with orthographic math.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material _sharedMaterial;
		int _instancedBy; // id of the renderer whose own copy _sharedMaterial is (a clone's differs)

		public bool enabled { get; set; } = true;

		// A renderer has no mesh here, so its bounds are the point at its position.
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);

		// Seen by an enabled camera on an active object.
		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return false;
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera camera = (Camera)o;
					if (camera.enabled && GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), bounds))
						return true;
				}
				return false;
			}
		}

		// As in Unity, the first read gives this renderer its own copy of the shared material
		// (a blank one when it has none).
		public Material material
		{
			get
			{
				if (_instancedBy != GetInstanceID())
				{
					_sharedMaterial = _sharedMaterial != null ? new Material(_sharedMaterial) : new Material(Shader.Find("Diffuse"));
					_instancedBy = GetInstanceID();
				}
				return _sharedMaterial;
			}
			set { _sharedMaterial = value; _instancedBy = GetInstanceID(); }
		}

		// The material as assigned, with no copy made.
		public Material sharedMaterial
		{
			get => _sharedMaterial;
			set { _sharedMaterial = value; _instancedBy = 0; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Shader : Object
	{
		// Shaders are known by name only; Find gives one per name.
		static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!_shaders.TryGetValue(name, out Shader shader))
				_shaders[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	// Shader properties are kept by name.
	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
		}

		public Shader shader { get; set; }

		public void SetColor(string propertyName, Color color) => _colors[propertyName] = color;
		// A property never set reads as clear black.
		public Color GetColor(string propertyName) => _colors.TryGetValue(propertyName, out Color c) ? c : default;
	}

	public class Texture : Object
	{
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public void Release() { }
	}

	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public TransparencySortMode transparencySortMode { get; set; }

		// Width over height, the screen's.
		public float aspect => (float)Screen.width / Screen.height;

		// Viewport x and y run 0-1 across the view, z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}

		// Screen points are in pixels from the bottom left.
		public Vector3 ScreenToWorldPoint(Vector3 position) =>
			ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

		public Ray ScreenPointToRay(Vector3 position) =>
			new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;

		// The display modes on offer.
		public static Resolution[] resolutions => new[]
		{
			new Resolution { width = 1024, height = 768 },
			new Resolution { width = 1280, height = 720 },
			new Resolution { width = 1366, height = 768 },
			new Resolution { width = 1600, height = 900 },
			new Resolution { width = 1920, height = 1080 },
		};

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
