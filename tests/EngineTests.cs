using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineTests
{
	public class Probe : MonoBehaviour
	{
		public List<string> log = new List<string>();
		public Probe other;
		public Text label;

		void Awake() { log.Add("Awake:" + (label != null)); }
		void Start() { log.Add("Start"); }
		void Tick() { log.Add("Tick@" + Time.time.ToString("F2")); }
		public IEnumerator Waits()
		{
			log.Add("co0");
			yield return null;
			log.Add("co1");
			yield return new WaitForSeconds(1f);
			log.Add("co2@" + Time.time.ToString("F2"));
		}
	}

	static Probe Fresh()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid()));
		Host.Reset();
		return new GameObject("probe").AddComponent<Probe>();
	}

	[Fact]
	public void InvokeByNameRunsPrivateMethodsAndCancelInvokeStopsThem()
	{
		var p = Fresh();
		p.Invoke("Tick", 0.5f);
		p.InvokeRepeating("Tick", 1f, 1f);
		Host.Run(2.5f);
		Assert.Equal(new[] { "Awake:False", "Start", "Tick@0.50", "Tick@1.00", "Tick@2.00" }, p.log);
		p.CancelInvoke("Tick");
		Host.Run(2f);
		Assert.Equal(5, p.log.Count);
	}

	[Fact]
	public void CoroutinesRunToTheFirstYieldAtOnceThenFollowFramesAndWaitForSeconds()
	{
		var p = Fresh();
		p.StartCoroutine(p.Waits());
		Assert.Equal("co0", p.log[^1]);
		Host.Frame();
		Assert.Contains("co1", p.log);
		Host.Run(1.1f);
		Assert.Equal("co2@1.02", p.log[^1]);
	}

	[Fact]
	public void SceneBuiltInactiveWakesWhenActivatedWithItsFieldsSetAndStartsBeforeTheFirstUpdate()
	{
		Fresh();
		var root = new GameObject("root");
		root.SetActive(false);
		var child = new GameObject("child");
		child.transform.parent = root.transform;
		var p = child.AddComponent<Probe>();
		p.label = child.AddComponent<Text>();
		Assert.Empty(p.log);
		root.SetActive(true);
		Assert.Equal(new[] { "Awake:True" }, p.log);
		Host.Frame();
		Assert.Equal("Start", p.log[1]);
	}

	[Fact]
	public void DestroyWithADelayWaitsAndTheDestroyedObjectEqualsNull()
	{
		var p = Fresh();
		UnityEngine.Object.Destroy(p.gameObject, 1f);
		Host.Run(0.9f);
		Assert.True(p);
		Host.Run(0.2f);
		Assert.False(p);
		Assert.True(p == null);
		Assert.Null(UnityEngine.Object.FindObjectOfType<Probe>());
	}

	[Fact]
	public void InstantiateOfAPrefabGivesAnActiveCopyWhoseReferencesPointInsideTheCopy()
	{
		var outside = Fresh();
		var prefab = new GameObject("prefab");
		Host.MakePrefab(prefab);
		var a = prefab.AddComponent<Probe>();
		var part = new GameObject("part");
		part.transform.SetParent(prefab.transform);
		a.label = part.AddComponent<Text>();
		a.other = outside;
		Assert.Empty(a.log);

		var copy = UnityEngine.Object.Instantiate(a);
		Assert.NotSame(a, copy);
		Assert.True(copy.gameObject.activeInHierarchy);
		Assert.Same(copy.gameObject.transform.GetChild(0).gameObject, copy.label.gameObject);
		Assert.Same(outside, copy.other);
		Assert.Equal("Awake:True", copy.log[^1]);
		Assert.NotSame(a.log, copy.log);
	}

	[Fact]
	public void PlayerPrefsSurviveARestart()
	{
		Fresh();
		PlayerPrefs.SetInt("gold", 42);
		PlayerPrefs.SetFloat("volume", 0.25f);
		Host.Reset();
		Assert.Equal(42, PlayerPrefs.GetInt("gold"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("volume", 1f));
		Assert.Equal(7, PlayerPrefs.GetInt("unset", 7));
	}
}
