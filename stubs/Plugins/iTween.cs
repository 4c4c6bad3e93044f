// Stand-in for the iTween plug-in: ValueTo tweens a float linearly and calls back by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	float from, to, time, elapsed;
	string onupdate, oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// This stub reads only from, to, time, onupdate and oncomplete, and always tweens linearly;
	/// real iTween also honours keys such as easetype and delay.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.onupdate = args["onupdate"] as string;
		tween.oncomplete = args["oncomplete"] as string;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (onupdate != null)
		{
			gameObject.SendMessage(onupdate, from + (to - from) * t, SendMessageOptions.DontRequireReceiver);
		}
		if (t >= 1f)
		{
			if (oncomplete != null)
			{
				gameObject.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
			}
			Destroy(this);
		}
	}
}
