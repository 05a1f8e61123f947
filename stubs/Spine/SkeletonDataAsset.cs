// Stand-in for Spine's SkeletonDataAsset: hands out one placeholder SkeletonData that holds the skins and animations its skeleton JSON names.
using System.Text.Json;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		public TextAsset skeletonJSON;
		SkeletonData data;

		public SkeletonData GetSkeletonData(bool quiet)
		{
			if (data != null)
				return data;
			data = new SkeletonData();
			if (skeletonJSON != null)
				using (JsonDocument json = JsonDocument.Parse(skeletonJSON.text))
				{
					foreach (JsonProperty skin in json.RootElement.GetProperty("skins").EnumerateObject())
						data.FindSkin(skin.Name);
					foreach (JsonProperty animation in json.RootElement.GetProperty("animations").EnumerateObject())
						data.FindAnimation(animation.Name);
				}
			return data;
		}
	}
}
