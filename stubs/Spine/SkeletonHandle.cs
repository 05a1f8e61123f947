// Stand-in for Spine's Skeleton (SkeletonHandle in the game): bones and slots made on demand from the placeholder data; nothing is posed or drawn.
public class SkeletonHandle
{
	public SkeletonData data;
	public ItemList<Bone> bones = new ItemList<Bone>();
	public ItemList<SpineRuntime.Slot> slots = new ItemList<SpineRuntime.Slot>();
	public ItemList<SpineRuntime.Slot> drawOrder = new ItemList<SpineRuntime.Slot>();
	public ItemList<IkConstraint> ikConstraints = new ItemList<IkConstraint>();
	public ItemList<TransformConstraint> transformConstraints = new ItemList<TransformConstraint>();
	public ItemList<PathConstraint> pathConstraints = new ItemList<PathConstraint>();
	public float a = 1f;
	public bool FlipX;
	public bool FlipY;
	SkeletonContext skin;

	public SkeletonHandle(SkeletonData data)
	{
		this.data = data;
		SetToSetupPose();
	}

	public SkeletonData Data { get { return data; } }

	public float A { get { return a; } set { a = value; } }

	public SkeletonContext Skin { get { return skin; } }

	public void SetSkin(SkeletonContext newSkin)
	{
		skin = newSkin;
	}

	public void SetSkin(string skinName) { SetSkin(data.FindSkin(skinName)); }

	public Bone FindBone(string boneName)
	{
		int index = data.bones.IndexOf(data.FindBone(boneName));
		Sync();
		return bones.Items[index];
	}

	public SpineRuntime.Slot FindSlot(string slotName)
	{
		int index = data.FindSlotIndex(slotName);
		Sync();
		return slots.Items[index];
	}

	public Attachment2 GetAttachment(string slotName, string attachmentName)
	{
		return GetAttachment(data.FindSlotIndex(slotName), attachmentName);
	}

	public Attachment2 GetAttachment(int slotIndex, string attachmentName)
	{
		// Any non-null name gives a new attachment, and the slot is ignored. Spine looks the name
		// up in the skins and gives null when the name is absent.
		return attachmentName == null ? null : new Attachment2();
	}

	public void SetToSetupPose()
	{
		Sync();
		for (int i = 0; i < bones.Count; i++)
		{
			Bone bone = bones.Items[i];
			AttachmentHandle setup = bone.data;
			bone.x = setup.x;
			bone.y = setup.y;
			bone.rotation = setup.rotation;
			bone.scaleX = setup.scaleX;
			bone.scaleY = setup.scaleY;
			bone.shearX = setup.shearX;
			bone.shearY = setup.shearY;
		}
		for (int i = 0; i < slots.Count; i++)
		{
			SpineRuntime.Slot slot = slots.Items[i];
			SlotData setup = slot.data;
			slot.r = setup.r;
			slot.g = setup.g;
			slot.b = setup.b;
			slot.a = setup.a;
			slot.r2 = setup.r2;
			slot.g2 = setup.g2;
			slot.b2 = setup.b2;
			slot.Attachment = GetAttachment(i, setup.attachmentName);
		}
	}

	// Makes a bone or slot for every one the data has gained since the last call, keeping the data's order.
	void Sync()
	{
		while (bones.Count < data.bones.Count)
			bones.Add(new Bone { data = data.bones[bones.Count], skeleton = this, scaleX = 1f, scaleY = 1f });
		while (slots.Count < data.slots.Count)
		{
			SpineRuntime.Slot slot = new SpineRuntime.Slot { data = data.slots[slots.Count], bone = bones.Items[0] };
			slots.Add(slot);
			drawOrder.Add(slot);
		}
	}
}
