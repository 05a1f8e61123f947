// Stand-in for Spine's AnimationState (SpineStateEvents in the game) and TrackEntry: each animation plays for a fixed time over game time and raises Start, Complete and End.
using System.Collections.Generic;

public class SpineStateEvents
{
	public delegate void TrackEntryDelegate(TrackEntry entry);

	public event TrackEntryDelegate Start;
	public event TrackEntryDelegate Complete;
	public event TrackEntryDelegate End;

	public float TimeScale = 1f;
	readonly List<TrackEntry> tracks = new List<TrackEntry>();

	public SpineStateEvents(AnimationStateData data)
	{
		Data = data;
	}

	public AnimationStateData Data { get; private set; }

	public TrackEntry GetCurrent(int trackIndex)
	{
		return trackIndex < tracks.Count ? tracks[trackIndex] : null;
	}

	public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
	{
		return SetAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop);
	}

	public TrackEntry SetAnimation(int trackIndex, AnimationLibrary.Animation animation, bool loop)
	{
		TrackEntry current = GetCurrent(trackIndex);
		if (current != null)
		{
			current.next = null;
			if (End != null)
				End(current);
		}
		TrackEntry entry = new TrackEntry(animation, loop);
		Begin(trackIndex, entry);
		return entry;
	}

	public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
	{
		return AddAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop, delay);
	}

	// With no delay the entry follows the last queued one when that finishes its current pass.
	public TrackEntry AddAnimation(int trackIndex, AnimationLibrary.Animation animation, bool loop, float delay)
	{
		TrackEntry last = GetCurrent(trackIndex);
		if (last == null)
			return SetAnimation(trackIndex, animation, loop);
		while (last.next != null)
			last = last.next;
		TrackEntry entry = new TrackEntry(animation, loop);
		// A negative delay counts as zero here. Spine adds it to the previous entry's end, so a
		// negative delay starts the entry early there.
		if (delay > 0f)
			entry.startAt = delay;
		else if (last.loop)
			entry.startAt = last.AnimationEnd * (1 + (int)(last.TrackTime / last.AnimationEnd));
		else
			entry.startAt = System.Math.Max(last.AnimationEnd, last.TrackTime);
		last.next = entry;
		return entry;
	}

	public TrackEntry QueueAnimation(int trackIndex, AnimationLibrary.Animation animation, bool loop, float delay)
	{
		return AddAnimation(trackIndex, animation, loop, delay);
	}

	public void ClearTracks()
	{
		List<TrackEntry> ended = new List<TrackEntry>(tracks);
		tracks.Clear();
		foreach (TrackEntry entry in ended)
			if (entry != null && End != null)
				End(entry);
	}

	// Advances every track; Complete is raised at the end of each pass, then a queued entry whose time has come takes over.
	public void Update(float deltaTime)
	{
		for (int i = 0; i < tracks.Count; i++)
		{
			TrackEntry entry = tracks[i];
			if (entry == null)
				continue;
			float before = entry.TrackTime;
			entry.TrackTime += deltaTime * TimeScale;
			int passes = (int)(entry.TrackTime / entry.AnimationEnd);
			bool completed = entry.loop ? passes > (int)(before / entry.AnimationEnd) : before < entry.AnimationEnd && passes > 0;
			if (completed && Complete != null)
				Complete(entry);
			if (i < tracks.Count && tracks[i] == entry && entry.next != null && entry.TrackTime >= entry.next.startAt)
			{
				if (End != null)
					End(entry);
				if (i < tracks.Count && tracks[i] == entry)
					Begin(i, entry.next);
			}
		}
	}

	void Begin(int trackIndex, TrackEntry entry)
	{
		while (tracks.Count <= trackIndex)
			tracks.Add(null);
		tracks[trackIndex] = entry;
		if (Start != null)
			Start(entry);
	}
}

public class TrackEntry
{
	public float TrackTime;
	public float nextTrackLast;
	public TrackEntry next;
	internal readonly bool loop;
	internal float startAt;

	public TrackEntry(AnimationLibrary.Animation animation, bool loop)
	{
		Animation = animation;
		this.loop = loop;
	}

	public AnimationLibrary.Animation Animation { get; private set; }

	public float AnimationEnd { get { return AnimationLibrary.Animation.Duration; } }

	public bool IsComplete { get { return TrackTime >= AnimationEnd; } }

	public TrackEntry Next { get { return next; } }

	public bool Loop { get { return loop; } }
}
