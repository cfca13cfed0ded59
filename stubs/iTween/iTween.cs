// Stand-in for iTween: a tween applies its end value at once.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
	public enum LoopType { none, loop, pingPong }
	public enum EaseType { linear, easeInOutExpo }

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 s = target.transform.localScale;
		// Only x, y and z are read here; iTween's "scale" key is ignored.
		if (args.ContainsKey("x")) s.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) s.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) s.z = Convert.ToSingle(args["z"]);
		target.transform.localScale = s;
	}
}
