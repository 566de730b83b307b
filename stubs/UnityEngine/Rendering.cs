// Stand-in for the Unity engine (not the real engine): Renderer, Material, LensFlare, TextMesh, GUITexture as data, no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
		// Unity would hand out a per-renderer copy; here it is the assigned material itself.
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { if (materials.Length == 0) materials = new Material[1]; materials[0] = value; }
		}
	}

	public class Material : Object
	{
		readonly HashSet<string> props;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		// Host-made blank placeholder: HasProperty is true for the given shader property names.
		public Material(string name, params string[] properties) { this.name = name; props = new HashSet<string>(properties); }

		public bool HasProperty(string n) => props.Contains(n);
		T Get<T>(string n) => values.TryGetValue(n, out object v) && v is T t ? t : default(T);
		public float GetFloat(string n) => Get<float>(n);
		public void SetFloat(string n, float v) => values[n] = v;
		public Color GetColor(string n) => Get<Color>(n);
		public void SetColor(string n, Color v) => values[n] = v;
		public Vector2 GetTextureOffset(string n) => Get<Vector2>(n + "_ST");
		public void SetTextureOffset(string n, Vector2 v) => values[n + "_ST"] = v;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
	}

	public class LensFlare : Behaviour { public float brightness = 1f; }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1f, 1f, 1f);
	}

	public class GUITexture : Behaviour { public Rect pixelInset; }
}
