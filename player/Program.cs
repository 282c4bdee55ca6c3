// The start: runs the game from the Title scene and reads one command a line from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.Reset(args.Contains("Japanese") ? SystemLanguage.Japanese : SystemLanguage.English);
		Engine.LoadScene("Title");
		Engine.Frame();
		string line;
		while (!Engine.Quitted && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			try { Run(w); }
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException) { Console.WriteLine("cannot: " + line); }
		}
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "frames": Engine.Frames(int.Parse(w[1])); break;
			case "wait": Engine.Wait(number(w[1])); break;
			case "down": Engine.Press(number(w[1]), number(w[2])); Engine.Frame(); break;
			case "up": Engine.Release(); Engine.Frame(); break;
			case "tap":
				Engine.Press(number(w[1]), number(w[2]));
				Engine.Frame();
				Engine.Release();
				Engine.Frame();
				break;
			case "escape": Engine.Escape(); Engine.Frame(); break;
			case "click": find(w[1])?.GetComponent<Button>().onClick.Invoke(); break;
			case "touch":
				Vector3 normal = w.Length > 4 ? new Vector3(number(w[3]), number(w[4]), 0) : new Vector3(0, 1, 0);
				both(w, (a, b) => Engine.Touch(a, b, normal));
				break;
			case "leave": both(w, Engine.Leave); break;
			case "send": find(w[1])?.SendMessage(w[2]); break;
			case "velocity": find(w[1]).rigidbody.velocity = new Vector3(number(w[2]), number(w[3]), 0); break;
			case "place": find(w[1]).transform.position = new Vector3(number(w[2]), number(w[3]), 0); break;
			case "pref": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
			case "prefs": foreach (var p in Engine.Prefs.OrderBy(p => p.Key)) Console.WriteLine(p.Key + " = " + p.Value); break;
			case "show": show(find(w[1])); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void both(string[] w, Action<GameObject, GameObject> action)
	{
		GameObject a = find(w[1]), b = find(w[2]);
		if (a != null && b != null) action(a, b);
	}

	// An object by its name or its tag, active or not.
	static GameObject find(string nameOrTag)
	{
		GameObject o = Engine.Find(nameOrTag);
		if (o == null) Console.WriteLine("no object " + nameOrTag);
		return o;
	}

	static void show(GameObject o)
	{
		if (o == null) return;
		Transform t = o.transform;
		Console.WriteLine(o.name + (o.activeInHierarchy ? " active" : " inactive") + " position " + t.position + " angles " + t.localEulerAngles + " scale " + t.localScale);
		if (o.rigidbody != null) Console.WriteLine("  velocity " + o.rigidbody.velocity + " kinematic " + o.rigidbody.isKinematic + " constraints " + o.rigidbody.constraints);
		Animator animator = o.GetComponent<Animator>();
		if (animator != null)
			Console.WriteLine("  animator bools " + string.Join(" ", animator.Bools.Select(b => b.Key + "=" + b.Value)) + " triggers " + string.Join(" ", animator.Triggers));
		Image image = o.GetComponent<Image>();
		if (image != null) Console.WriteLine("  image " + image.color);
		foreach (Renderer renderer in o.GetComponents<Renderer>())
			Console.WriteLine("  " + renderer.GetType().Name + (renderer.enabled ? " enabled" : " disabled") + " layer " + renderer.sortingLayerName + " order " + renderer.sortingOrder + material(renderer.material));
		if (t.childCount > 0)
			Console.WriteLine("  children " + string.Join(", ", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name + (t.GetChild(i).gameObject.activeSelf ? "" : " (inactive)"))));
		foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly != typeof(MonoBehaviour).Assembly))
		{
			Console.WriteLine("  " + script.GetType().Name + " " + string.Join(" ", script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + "=" + text(f.GetValue(script)))));
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Material[])))
				foreach (Material m in (Material[])f.GetValue(script)) Console.WriteLine("  material " + m.name + material(m));
		}
	}

	static string material(Material m)
	{
		return " colours " + string.Join(" ", m.Colors.Select(c => c.Key + "=" + c.Value)) + " offsets " + string.Join(" ", m.TextureOffsets.Select(c => c.Key + "=" + c.Value));
	}

	static string text(object value)
	{
		if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>()) + "]";
		return value == null ? "null" : value.ToString();
	}
}
