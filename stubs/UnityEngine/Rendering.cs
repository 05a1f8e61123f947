// Stand-in for Unity's renderers, text meshes and particle systems: plain components holding their values.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		public Material material { get { return mat ??= new Material(); } set { mat = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class TextMesh : Component { public string text { get; set; } }
	public class GUIText : Behaviour { public string text { get; set; } }
	public class ParticleSystem : Component { }
}
