// Stand-in for 2D Toolkit (tk2d): sprite animation. Clips are frames at a frame rate; a frame whose
// eventInfo is set fires AnimationEventTriggered when it is reached.
using System;
using UnityEngine;

/// <summary>
/// Playback turns accumulated clip time into whole frames, setting the sprite's id and firing
/// AnimationEventTriggered for each frame that has eventInfo.
/// </summary>
public class tk2dSpriteAnimationFrame
{
	public string eventInfo = "";
	public int spriteId;
}

public class tk2dSpriteAnimationClip
{
	/// <summary>
	/// Only Loop and Once exist here; tk2d's clips also have modes such as PingPong and Single.
	/// </summary>
	public enum WrapMode { Loop, Once }
	public string name;
	public float fps = 30;
	public WrapMode wrapMode = WrapMode.Once;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public tk2dSpriteAnimationFrame GetFrame(int frame) { return frames[frame]; }
}

/// <summary>A library of clips, shared by every animator that plays them.</summary>
public class tk2dSpriteAnimation : UnityEngine.Object
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	tk2dSpriteAnimationClip current;
	float clipTime;
	int frame = -1;
	bool playing;

	public bool Playing { get { return playing; } }
	tk2dSpriteAnimationClip DefaultClip { get { return Library != null && Library.clips.Length > DefaultClipId ? Library.clips[DefaultClipId] : null; } }

	public void Play(string name)
	{
		current = Library == null ? null : Array.Find(Library.clips, c => c.name == name);
		if (current == null) { Debug.LogError("tk2dSpriteAnimator: no clip named " + name); return; }
		Begin(0);
	}
	/// <summary>Plays the current (else the default) clip from the given time.</summary>
	public void PlayFrom(float time)
	{
		if (current == null) current = DefaultClip;
		if (current != null) Begin(time);
	}
	public void SetFrame(int currFrame)
	{
		if (current == null) current = DefaultClip;
		clipTime = currFrame / (current == null ? 1 : current.fps);
		frame = currFrame - 1;
	}
	public void StopAndResetFrame()
	{
		playing = false;
		clipTime = 0;
		frame = -1;
	}

	void Begin(float time)
	{
		clipTime = time * current.fps;
		frame = (int)clipTime - 1;
		playing = true;
		Advance();
	}

	void Update()
	{
		if (!playing || current == null) return;
		clipTime += Time.deltaTime * current.fps;
		Advance();
	}

	void Advance()
	{
		int target = (int)clipTime;
		while (playing && frame < target)
		{
			frame++;
			if (frame >= current.frames.Length)
			{
				if (current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once || current.frames.Length == 0) { playing = false; return; }
				frame = 0;
				clipTime -= current.frames.Length;
				target = (int)clipTime;
			}
			tk2dSpriteAnimationFrame f = current.frames[frame];
			tk2dSprite sprite = GetComponent<tk2dSprite>();
			if (sprite != null) sprite.spriteId = f.spriteId;
			if (!string.IsNullOrEmpty(f.eventInfo) && AnimationEventTriggered != null) AnimationEventTriggered(this, current, frame);
		}
	}
}
