// Stand-in for the iTween tweening library (outside code that no package registry serves): only the calls the game makes.
// Each tween is a component on its object: it waits its delay, takes its start value when it starts and reaches its end
// over its time (linear, whatever the easetype), then calls oncomplete on oncompletetarget with oncompleteparams.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInExpo, easeOutBounce }

	private string method;
	private Hashtable args;
	private float elapsed, done;
	private bool running, local;
	private Vector3 start, amount;
	private Quaternion startRotation;
	private Color startColor, endColor;

	// Keys are case-insensitive
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// In this stub an odd count drops the last argument, while iTween's Hash logs an error and
		// returns null.
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) => launch(target, "MoveTo", args);
	public static void MoveBy(GameObject target, Hashtable args) => launch(target, "MoveBy", args);
	public static void MoveBy(GameObject target, Vector3 amount, float time) => launch(target, "MoveBy", Hash("amount", amount, "time", time));
	public static void ScaleTo(GameObject target, Vector3 scale, float time) => launch(target, "ScaleTo", Hash("scale", scale, "time", time));
	public static void ScaleBy(GameObject target, Vector3 amount, float time) => launch(target, "ScaleBy", Hash("amount", amount, "time", time));
	public static void ColorTo(GameObject target, Color color, float time) => launch(target, "ColorTo", Hash("color", color, "time", time));
	public static void FadeTo(GameObject target, float alpha, float time) => launch(target, "FadeTo", Hash("alpha", alpha, "time", time));
	public static void PunchScale(GameObject target, Vector3 amount, float time) => launch(target, "PunchScale", Hash("amount", amount, "time", time));
	public static void PunchRotation(GameObject target, Hashtable args) => launch(target, "PunchRotation", args);
	public static void ShakeScale(GameObject target, Vector3 amount, float time) => launch(target, "ShakeScale", Hash("amount", amount, "time", time));

	private static void launch(GameObject target, string method, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.method = method;
		tween.args = args;
	}

	private float number(string key, float otherwise = 0) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

	private void Update()
	{
		elapsed += Time.deltaTime;
		float delay = number("delay"), time = number("time", 1);
		if(elapsed < delay)
			return;
		if(!running)
			begin();
		float t = time > 0 ? Math.Min((elapsed - delay) / time, 1) : 1;
		apply(t);
		if(t < 1)
			return;
		Destroy(this);
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		if(args.ContainsKey("oncomplete") && target != null)
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
	}

	private void begin()
	{
		running = true;
		local = args.ContainsKey("islocal") && (bool)args["islocal"];
		switch(method)
		{
		case "MoveTo":
			start = local ? transform.localPosition : transform.position;
			amount = (Vector3)args["position"] - start;
			break;
		case "MoveBy":
			amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : new Vector3(0, number("y"), 0);
			break;
		case "ScaleTo":
			start = transform.localScale;
			amount = (Vector3)args["scale"] - start;
			break;
		case "ScaleBy":
			start = transform.localScale;
			amount = Vector3.Scale(start, (Vector3)args["amount"]) - start;
			break;
		case "ColorTo":
		case "FadeTo":
			startColor = renderer.material.color;
			endColor = args.ContainsKey("color") ? (Color)args["color"] : new Color(startColor.r, startColor.g, startColor.b, number("alpha"));
			break;
		default:
			start = transform.localScale;
			startRotation = transform.localRotation;
			amount = (Vector3)args["amount"];
			break;
		}
	}

	private void apply(float t)
	{
		// Punches and shakes swing round their start and come back to it
		float swing = (float)Math.Sin(t * Math.PI * 4) * (1 - t);
		switch(method)
		{
		case "MoveTo":
			if(local)
				transform.localPosition = start + amount * t;
			else
				transform.position = start + amount * t;
			break;
		case "MoveBy":
			transform.localPosition = transform.localPosition + amount * (t - done);
			done = t;
			break;
		case "ScaleTo":
		case "ScaleBy":
			transform.localScale = start + amount * t;
			break;
		case "ColorTo":
		case "FadeTo":
			Color c = startColor;
			renderer.material.color = new Color(c.r + (endColor.r - c.r) * t, c.g + (endColor.g - c.g) * t, c.b + (endColor.b - c.b) * t, c.a + (endColor.a - c.a) * t);
			break;
		case "PunchScale":
			transform.localScale = start + amount * swing;
			break;
		case "ShakeScale":
			transform.localScale = start + Vector3.Scale(amount, UnityEngine.Random.onUnitSphere) * (t < 1 ? 1 - t : 0);
			break;
		case "PunchRotation":
			transform.localRotation = startRotation * Quaternion.Euler(amount * swing);
			break;
		}
	}
}
