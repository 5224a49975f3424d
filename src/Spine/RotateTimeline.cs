namespace Spine
{
	using System.Collections.Generic;

	public class RotateTimeline : CurveTimeline
	{
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames;

		public RotateTimeline(int frameCount)
			: base(frameCount)
		{
			// Two floats per key, time then angle, so 3 keys need 6 entries.
			frames = new float[frameCount << 1];
		}

		/// <summary>Sets the bone index that is rotated by this timeline.</summary>
		public int BoneIndex
		{
			get
			{
				return boneIndex;
			}
			set
			{
				this.boneIndex = value;
			}
		}

		/// <summary>The time in seconds and the angle in degrees for each key frame.</summary>
		public float[] Frames
		{
			get
			{
				return frames;
			}
			set
			{
				this.frames = value;
			}
		}

		/// <summary>Sets the time in seconds and the angle in degrees for the specified key frame.</summary>
		public void SetFrame(int frameIndex, float time, float angle)
		{
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = angle;
		}

		public override void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
		{
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];
			if (time >= frames[frames.Length - 2])
			{ // Time is after last frame.
				// Past the last key, the bone turns toward its setup rotation plus the last angle
				// by the shorter way. Wrapping keeps the step within ±180, so 350 becomes -10.
				float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180) amount -= 360;
				while (amount < -180) amount += 360;
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the last frame and the current frame.
			int frame = Animation.binarySearch(frames, time, 2);
			float prevFrameValue = frames[frame - 1];
			float frameTime = frames[frame];
			// With keys at 1.0 and 2.0 and time 1.25: 1 - (-0.75)/(-1) = 0.25.
			float percent = 1 - (time - frameTime) / (frames[frame + PREV_FRAME_TIME] - frameTime);
			// (frame >> 1) - 1 is the earlier key's index. The percent is clamped to 0..1 first.
			percent = GetCurvePercent((frame >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			float amount2 = frames[frame + FRAME_VALUE] - prevFrameValue;
			while (amount2 > 180) amount2 -= 360;
			while (amount2 < -180) amount2 += 360;
			// The first wrap picks the short arc between the keys. The second picks the short arc
			// from the current rotation.
			amount2 = bone.data.rotation + (prevFrameValue + amount2 * percent) - bone.rotation;
			while (amount2 > 180) amount2 -= 360;
			while (amount2 < -180) amount2 += 360;
			// An alpha of 1 applies the full change, and 0 leaves the bone unchanged.
			bone.rotation += amount2 * alpha;
		}
	}
}
