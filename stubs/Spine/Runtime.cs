// Stand-in for the pieces of the Spine runtime that src/Spine builds on: the skeleton's bones,
// the timeline base classes and the key search. Curves are linear, since nothing sets one.
namespace Spine
{
	using System.Collections.Generic;

	public class Event { }

	public class BoneData
	{
		internal float rotation, scaleX = 1, scaleY = 1;
	}

	public class Bone
	{
		internal BoneData data;
		internal float rotation, scaleX, scaleY;
		public Bone(BoneData data)
		{
			this.data = data;
			rotation = data.rotation;
			scaleX = data.scaleX;
			scaleY = data.scaleY;
		}
	}

	public class Skeleton
	{
		internal List<Bone> bones = new List<Bone>();
	}

	public abstract class CurveTimeline
	{
		protected CurveTimeline(int frameCount) { }
		public abstract void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
		/// <summary>Linear: the percent between two keys is used as it is.</summary>
		public float GetCurvePercent(int frameIndex, float percent) { return percent; }
	}

	/// <summary>Keys of time, x and y.</summary>
	public abstract class TranslateTimeline : CurveTimeline
	{
		internal int boneIndex;
		internal float[] frames;
		protected TranslateTimeline(int frameCount) : base(frameCount) { frames = new float[frameCount * 3]; }
	}

	public static class Animation
	{
		/// <summary>The index of the first key whose time is past target; keys are step floats apart.</summary>
		internal static int binarySearch(float[] values, float target, int step)
		{
			int low = 1, high = values.Length / step - 1;
			while (low < high)
			{
				int mid = (low + high) / 2;
				if (values[mid * step] > target) high = mid;
				else low = mid + 1;
			}
			return low * step;
		}
	}
}

/// <summary>Stand-in for spine-unity's SkeletonAnimation: a plain component that draws nothing.</summary>
public class SkeletonAnimation : UnityEngine.MonoBehaviour
{
	public string AnimationName;
	public string initialSkinName;
	/// <summary>The real one rebuilds the skeleton from its data; here there is nothing to draw.</summary>
	public void Initialize(bool overwrite) { }
}
