// Stand-in for iTween, the camera effects: small working replacement. A shake or punch moves the
// object for its time and puts it back.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 origin, amount;
	float time, elapsed;
	bool shake;

	public static Hashtable Hash (params object[] args)
	{
		var hash = new Hashtable();
		// An odd argument count quietly drops the last argument here, while iTween's own Hash logs
		// an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ShakePosition (GameObject target, Vector3 amount, float time) { Launch(target, amount, time, true); }
	public static void PunchPosition (GameObject target, Vector3 amount, float time) { Launch(target, amount, time, false); }

	public static void PunchPosition (GameObject target, Hashtable args)
	{
		Launch(target, new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z")), Get(args, "time"), false);
	}

	static float Get (Hashtable args, string key)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0;
	}

	static void Launch (GameObject target, Vector3 amount, float time, bool shake)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		if (tween.elapsed >= tween.time)
			tween.origin = target.transform.localPosition;
		tween.amount = amount;
		tween.time = time;
		tween.elapsed = 0;
		tween.shake = shake;
	}

	void Update ()
	{
		if (elapsed >= time)
			return;
		elapsed += Time.deltaTime;
		float left = 1 - Mathf.Clamp01(elapsed / time);
		Vector3 offset = shake
			? new Vector3(amount.x * Random.Range(-1f, 1f), amount.y * Random.Range(-1f, 1f), amount.z * Random.Range(-1f, 1f))
			: amount * System.MathF.Sin(elapsed / time * System.MathF.PI);
		transform.localPosition = origin + offset * left;
	}
}
