/*
 * Checks Spine bone timelines on a skeleton with one bone, applying at times before, between and
 * after key frames. The alpha argument mixes the result into the bone's current value.
 */
using System.Collections.Generic;
using Spine;
using Xunit;

/// <summary>Job 21: bone timelines between key frames.</summary>
public class SpineTests
{
	static Skeleton OneBone(out Bone bone)
	{
		bone = new Bone(new BoneData());
		var skeleton = new Skeleton();
		skeleton.bones.Add(bone);
		return skeleton;
	}

	[Fact]
	public void RotateTimelineTurnsTheBoneTheShorterWayAndHoldsTheLastKey()
	{
		Skeleton skeleton = OneBone(out Bone bone);
		var timeline = new RotateTimeline(3);
		// Frames are time and angle: 10 at 1, 50 at 2 and 350 at 3.
		timeline.SetFrame(0, 1, 10);
		timeline.SetFrame(1, 2, 50);
		timeline.SetFrame(2, 3, 350);
		bone.rotation = 5;
		// Before the first frame the bone keeps its rotation of 5.
		timeline.Apply(skeleton, 0, 0.5f, new List<Event>(), 1);
		Assert.Equal(5, bone.rotation);
		timeline.Apply(skeleton, 0, 1.5f, new List<Event>(), 1);
		Assert.Equal(30, bone.rotation, 3);
		// From 50 to 350 the shorter way is 60 degrees back: halfway is 20, not 200.
		timeline.Apply(skeleton, 0, 2.5f, new List<Event>(), 1);
		Assert.Equal(20, bone.rotation, 3);
		// Past the last key, 350 is held and given as -10.
		timeline.Apply(skeleton, 0, 9, new List<Event>(), 1);
		Assert.Equal(-10, bone.rotation, 3);
		// At half alpha the bone moves halfway from -10 toward 30: -10 + 40 × 0.5 = 10.
		timeline.Apply(skeleton, 0, 1.5f, new List<Event>(), 0.5f);
		Assert.Equal(10, bone.rotation, 3);
	}

	[Fact]
	public void ScaleTimelineScalesTheBoneAndHoldsTheLastKey()
	{
		Skeleton skeleton = OneBone(out Bone bone);
		var timeline = new ScaleTimeline(2);
		// Frames are time, x and y: (1, 1, 1) and (2, 2, 3); at 1.5 the scale is halfway, (1.5,
		// 2).
		timeline.frames = new float[] { 1, 1, 1, 2, 2, 3 };
		timeline.Apply(skeleton, 0, 0.5f, new List<Event>(), 1);
		Assert.Equal((1f, 1f), (bone.scaleX, bone.scaleY));
		timeline.Apply(skeleton, 0, 1.5f, new List<Event>(), 1);
		Assert.Equal((1.5f, 2f), (bone.scaleX, bone.scaleY));
		timeline.Apply(skeleton, 0, 5, new List<Event>(), 1);
		Assert.Equal((2f, 3f), (bone.scaleX, bone.scaleY));
	}
}
