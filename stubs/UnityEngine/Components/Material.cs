// Stand-in for the Unity engine's Material and Shader: named shaders (Shader.Find) and the property values set on a material.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color GetColor(string name)
		{
			Color c;
			return colors.TryGetValue(name, out c) ? c : Color.clear;
		}

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public Texture GetTexture(string name)
		{
			Texture t;
			return textures.TryGetValue(name, out t) ? t : null;
		}

		public void SetTexture(string name, Texture value)
		{
			textures[name] = value;
		}
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> all = new Dictionary<string, Shader>();

		Shader()
		{
		}

		// Every name is found: the stand-in has no shader files to miss.
		public static Shader Find(string name)
		{
			Shader s;
			if (!all.TryGetValue(name, out s))
			{
				s = new Shader { name = name };
				all[name] = s;
			}
			return s;
		}
	}

	/// <summary>
	/// Mesh here has no members and keeps no vertex or triangle data, unlike Unity's Mesh.
	/// </summary>
	public sealed class Mesh : Object
	{
	}
}
