// Stand-in for Unity's LayerMask: the project's layer names mapped to fixed numbers.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "NGUI", "Background", "CompanionActor", "Battle Effect Under", "Battle Effect", "UltimateSkill" };
		public int value;
		public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName) is int i && i >= 0 && layerName != "" ? i : -1;
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
	}
}
