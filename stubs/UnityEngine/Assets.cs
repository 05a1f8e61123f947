// Stand-in for Unity's asset types (text, textures, sprites, materials): text holds its bytes; the rest are blank placeholders.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text => Encoding.UTF8.GetString(data);
		public byte[] bytes => data;
		public override string ToString() => text;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public int renderQueue { get; set; } = 3000;
	}
}
