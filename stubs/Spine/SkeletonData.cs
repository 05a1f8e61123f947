// Stand-in for Spine's SkeletonData and AnimationStateData: placeholder data in which every animation, skin, bone and slot asked for by name exists.
using System.Collections.Generic;

public class SkeletonData
{
	public ItemList<SkeletonContext> Skins = new ItemList<SkeletonContext>();
	public ItemList<AnimationLibrary.Animation> Animations = new ItemList<AnimationLibrary.Animation>();
	internal readonly List<AttachmentHandle> bones = new List<AttachmentHandle>();
	internal readonly List<SlotData> slots = new List<SlotData>();

	/// <summary>
	/// Spine's skeleton data holds only the bones its file defines. Here a bone named root is
	/// always made first, so it has index 0.
	/// </summary>
	public SkeletonData()
	{
		FindBone("root");
	}

	public AnimationLibrary.Animation FindAnimation(string animationName)
	{
		for (int i = 0; i < Animations.Count; i++)
			if (Animations.Items[i].Name == animationName)
				return Animations.Items[i];
		AnimationLibrary.Animation animation = new AnimationLibrary.Animation(animationName);
		Animations.Add(animation);
		return animation;
	}

	public SkeletonContext FindSkin(string skinName)
	{
		for (int i = 0; i < Skins.Count; i++)
			if (Skins.Items[i].Name == skinName)
				return Skins.Items[i];
		SkeletonContext skin = new SkeletonContext(skinName);
		Skins.Add(skin);
		return skin;
	}

	public AttachmentHandle FindBone(string boneName)
	{
		AttachmentHandle bone = bones.Find(b => b.name == boneName);
		if (bone == null)
			bones.Add(bone = new AttachmentHandle { name = boneName });
		return bone;
	}

	public int FindSlotIndex(string slotName)
	{
		int index = slots.FindIndex(s => s.name == slotName);
		if (index >= 0)
			return index;
		slots.Add(new SlotData { name = slotName });
		return slots.Count - 1;
	}
}

public class AnimationStateData
{
	public SkeletonData SkeletonData { get; private set; }

	public AnimationStateData(SkeletonData skeletonData)
	{
		SkeletonData = skeletonData;
	}
}
