/*
 * Base for scene-level tests: each instance registers the scenes, resets the simulated engine and
 * clears static game state. On disposal it fails the test if any output line starts with
 * "Exception". The static helpers find objects by name or tag through Engine.Find and wrap
 * contacts, taps, holds, button clicks and private-field reads, so tests read as scripted play.
 * xUnit builds a new instance for every test, so the reset runs before each one.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A fresh device running the player's own scenes; fails a test whose frames printed an exception.
/// </summary>
public abstract class PlayerTest : IDisposable
{
	protected PlayerTest()
	{
		Scenes.Register();
		Engine.Reset();
		// These statics outlive a scene, so the halfway flag and the star table are cleared here;
		// otherwise one test's checkpoint or page visit would leak into the next.
		StageController.halfwayPassed = false;
		StageSelectController.requiredStarsTable.Clear();
	}

	public void Dispose()
	{
		// Runs after the test body, so a test whose assertions all passed still fails if any frame
		// logged an exception.
		Assert.DoesNotContain(Engine.Output, line => line.StartsWith("Exception"));
	}

	/// <summary>Loads a stage and lets its curtain fade in.</summary>
	protected static void Stage(int stageNo)
	{
		Engine.LoadScene("Stage" + stageNo);
		Engine.Wait(1);
	}

	protected static GameObject Obj(string nameOrTag) { return Engine.Find(nameOrTag); }
	protected static T Get<T>(string nameOrTag) { return Obj(nameOrTag).GetComponent<T>(); }
	protected static bool Active(string nameOrTag) { return Obj(nameOrTag).activeInHierarchy; }
	protected static Vector3 Position(string nameOrTag) { return Obj(nameOrTag).transform.position; }
	protected static Vector3 Velocity(string nameOrTag) { return Obj(nameOrTag).rigidbody.velocity; }
	protected static void Click(string nameOrTag) { Get<Button>(nameOrTag).onClick.Invoke(); }
	/// <summary>
	/// The default normal (0, 1) is a contact from above; pass nx and ny for another side, such as
	/// (1, 0) for a wall.
	/// </summary>
	protected static void Touch(string a, string b, float nx = 0, float ny = 1) { Engine.Touch(Obj(a), Obj(b), new Vector3(nx, ny, 0)); }
	protected static void Leave(string a, string b) { Engine.Leave(Obj(a), Obj(b)); }
	protected static bool Printed(string line) { return Engine.Output.Contains(line); }
	protected static string Level { get { return Application.loadedLevelName; } }

	protected static void Tap(float x, float y)
	{
		// One frame pressed, then one released, so a tap spans exactly two frames.
		Engine.Press(x, y);
		Engine.Frame();
		Engine.Release();
		Engine.Frame();
	}

	protected static void Hold(float x, float y, int frames)
	{
		// The press is left down; the caller must call Engine.Release before the next press.
		Engine.Press(x, y);
		Engine.Frames(frames);
	}

	/// <summary>The number a NumGenerator shows, read from its digit objects.</summary>
	protected static string Digits(string nameOrTag)
	{
		Transform t = Obj(nameOrTag).transform;
		// Joins the child names in hierarchy order with "(Clone)" removed; for example, children
		// "1(Clone)", "0(Clone)" and "5(Clone)" give "105".
		return string.Concat(Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name.Replace("(Clone)", "")));
	}

	protected static bool Trigger(string nameOrTag, string trigger) { return Get<Animator>(nameOrTag).Triggers.Contains(trigger); }

	protected static T Field<T>(object target, string name)
	{
		// DeclaredOnly finds only fields declared on that exact type, so the loop climbs the base
		// types to reach private fields of a base class. MissingFieldException is thrown when no
		// type has the name.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(target);
		}
		throw new MissingFieldException(name);
	}
}
