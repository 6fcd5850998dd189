// Stand-in for the iTween add-on: a plain replacement written for this project, with the calls the
// game's scripts make (Hash, MoveTo, FadeTo, Stop). Every easetype is taken as linear.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>A running tween is a component on its target, as in iTween.</summary>
public class iTween : MonoBehaviour
{
	bool fade;
	float time;
	float elapsed;
	Vector3 from;
	Vector3 to;
	float fromAlpha;
	float toAlpha;
	string oncomplete;
	GameObject oncompletetarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>"position" and "time", or "speed" (time = distance / speed).</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Begin(target, args, false);
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : Vector3.Distance(tween.from, tween.to) / Convert.ToSingle(args["speed"]);
	}

	/// <summary>Fades the target's GUITexture to "alpha" over "time".</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		iTween tween = Begin(target, args, true);
		tween.fromAlpha = target.guiTexture.color.a;
		tween.toAlpha = Convert.ToSingle(args["alpha"]);
		tween.time = Convert.ToSingle(args["time"]);
	}

	/// <summary>Ends the target's tweens without their oncomplete.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.components.OfType<iTween>().ToList()) Destroy(tween);
	}

	static iTween Begin(GameObject target, Hashtable args, bool fade)
	{
		foreach (iTween old in target.components.OfType<iTween>().Where(t => t.fade == fade).ToList()) Destroy(old);
		iTween tween = target.AddComponent<iTween>();
		tween.fade = fade;
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float k = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
		if (fade)
		{
			Color color = gameObject.guiTexture.color;
			color.a = fromAlpha + (toAlpha - fromAlpha) * k;
			gameObject.guiTexture.color = color;
		}
		else
		{
			transform.position = k < 1f ? from + (to - from) * k : to;
		}
		if (k < 1f) return;
		Destroy(this);
		if (oncomplete != null) oncompletetarget.SendMessage(oncomplete);
	}
}
