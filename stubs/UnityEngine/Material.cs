// Stand-in for UnityEngine.Renderer, Material and Shader (engine outside code): state holders for
// what a renderer would draw with; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		internal Shader(string name)
		{
			this.name = name;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		/// <summary>A copy of the source's shader, texture and properties.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			name = source.name;
			vectors = new Dictionary<string, Vector4>(source.vectors);
		}

		/// <summary>The "_Color" property; white until set.</summary>
		public Color color
		{
			get
			{
				Vector4 value;
				return vectors.TryGetValue("_Color", out value) ? new Color(value.x, value.y, value.z, value.w) : new Color(1f, 1f, 1f, 1f);
			}
			set { vectors["_Color"] = value; }
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}
	}

	public class Renderer : Component
	{
		bool hasOwnMaterial;

		public bool enabled = true;
		public Material sharedMaterial;

		/// <summary>
		/// This renderer's own material: on first use a copy of the shared one (which it then
		/// replaces), so changing it leaves other renderers alone, as in Unity.
		/// </summary>
		public Material material
		{
			get
			{
				if (!hasOwnMaterial)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material((Shader)null);
					hasOwnMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				hasOwnMaterial = true;
			}
		}
	}
}
