using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Engine state is static: tests run one at a time, each on a new launch and its own data folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

	protected GameTest()
	{
		Host.Reset();
		Host.dataPath = dataPath;
		Host.serverFolder = null;
		AudioManager.events.Clear();
		FB.installsPublished = 0;
		Chartboost.CBBinding.initialized = false;
		Twitter.instance.IsBinded = false;
		Localization.instance.currentLanguage = "English";
	}

	public void Dispose()
	{
		Directory.Delete(dataPath, true);
	}

	protected static void Frames(int count, float deltaTime = 1f / 30f)
	{
		for (int i = 0; i < count; i++) {
			Host.Frame(deltaTime);
		}
	}

	protected static T Add<T>(string name, string tag = "Untagged", Component parent = null) where T : Component, new()
	{
		GameObject o = new GameObject(name);
		o.tag = tag;
		if (parent != null) {
			o.transform.parent = parent.transform;
		}
		return o.AddComponent<T>();
	}
}

// Records the messages the game sends to an object.
public class Recorder : MonoBehaviour
{
	public List<string> messages = new List<string>();

	void OnClicked(HeroInstance hero) { messages.Add("OnClicked"); }
	void RemoveTargetOverlay() { messages.Add("RemoveTargetOverlay"); }
	void Answer(bool yes) { messages.Add("Answer " + yes); }
	void Say(string text) { messages.Add("Say " + text); }
}

// Records what an item or buff does to whom.
public class CountingEffect : Effect
{
	public List<GameObject> targets = new List<GameObject>();
	public int ticks;
	public int expirations;

	public override void OnEffectApplied(GameObject target, GameObject src = null) { targets.Add(target); }
	public override void OnEffectTick(GameObject target, GameObject src = null) { ticks++; }
	public override void OnEffectExpiration(GameObject target, GameObject src = null) { expirations++; }
}
