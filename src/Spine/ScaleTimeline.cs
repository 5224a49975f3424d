/*
 * Animates a bone's scale from key frames in the inherited frames array, stored as triples of
 * time, X and Y. Apply moves the bone toward its setup scale times the sampled factors, weighted
 * by alpha.
 */
namespace Spine
{
	using System.Collections.Generic;

	public class ScaleTimeline : TranslateTimeline
	{

		public ScaleTimeline(int frameCount)
			: base(frameCount)
		{
		}

		public override void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
		{
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];
			float x, y;
			// Past the last key, the final factors are held.
			if (time >= frames[frames.Length - 3])
			{ // Time is after last frame.
				bone.scaleX += (bone.data.scaleX * frames[frames.Length - 2] - bone.scaleX) * alpha;
				bone.scaleY += (bone.data.scaleY * frames[frames.Length - 1] - bone.scaleY) * alpha;
				return;
			}

			// Interpolate between the last frame and the current frame.
			int frame = Animation.binarySearch(frames, time, 3);
			float prevFrameX = frames[frame - 2];
			float prevFrameY = frames[frame - 1];
			float frameTime = frames[frame];
			// This gives 0 at the previous key and 1 at the found key. With keys at 1s and 3s and
			// time 2s, 1 - (2 - 3) / (1 - 3) = 0.5, which is then clamped and passed through the
			// curve of key frame / 3 - 1.
			float percent = 1 - (time - frameTime) / (frames[frame - 3] - frameTime);
			percent = GetCurvePercent(frame / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			x = bone.data.scaleX * (prevFrameX + (frames[frame + 1] - prevFrameX) * percent);
			y = bone.data.scaleY * (prevFrameY + (frames[frame + 2] - prevFrameY) * percent);
			bone.scaleX += (x - bone.scaleX) * alpha;
			bone.scaleY += (y - bone.scaleY) * alpha;
		}
	}
}
