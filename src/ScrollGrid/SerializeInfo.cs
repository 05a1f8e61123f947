using System;
using UnityEngine;

namespace ScrollGrid
{
	/// <summary>
	/// Grid layout settings saved by the Unity inspector. Defaults give 200 by 200 cells, at most
	/// 10 per line, and a row distance of 1.
	/// </summary>
	[Serializable]
	public class SerializeInfo
	{
		[HideInInspector]
		public GameObject rollingObjPrefab;
		[SerializeField]
		public Axis arrangement;
		[SerializeField]
		public float cellWidth = 200f;
		[SerializeField]
		public float cellHeight = 200f;
		[HideInInspector]
		[SerializeField]
		public bool keepWithinPanel;
		[SerializeField]
		public GameObject item;
		[SerializeField]
		public GameObject[] staticItems;
		[SerializeField]
		public int maxPerLine = 10;
		[SerializeField]
		public SerializeInfo.ExtensionMode extensionWindow;
		[SerializeField]
		public float widthOffset;
		[SerializeField]
		public float heightOffset;
		[SerializeField]
		public MemoryCleaner.MemoryCleanData memoryClear = new MemoryCleaner.MemoryCleanData();
		[SerializeField]
		public SerializeInfo.ExtensionWindowType extensionWindowType;
		[SerializeField]
		public Vector4 extensionWindowMargin = Vector4.zero;
		[SerializeField]
		public float extWindowItemDistance;
		[SerializeField]
		public float rowDistance = 1f;
		
		public enum ExtensionMode
		{
			None,
			One,
			Multi
		}

		public enum ExtensionWindowType
		{
			Fixed,
			Variable
		}
	}
}
