// Stand-in for the 2D Toolkit add-on's sprite animator: a plain replacement written for this
// project. Nothing is drawn; a played clip lasts one second, then AnimationCompleted is called once.
using System;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	tk2dSpriteAnimationClip playing;
	float playedAt;

	public void Play(string name)
	{
		playing = new tk2dSpriteAnimationClip { name = name };
		playedAt = Time.time;
	}

	void Update()
	{
		if (playing == null || Time.time - playedAt < 0.999f) return;
		tk2dSpriteAnimationClip clip = playing;
		playing = null;
		if (AnimationCompleted != null) AnimationCompleted(this, clip);
	}
}
