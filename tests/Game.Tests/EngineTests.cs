/*
 * Checks the instance rules of PELRINEXMonoSingleton across a scene load and destruction. Instance
 * creates one named holder object on demand, and a second component added elsewhere neither
 * replaces it nor survives a frame. The instance outlives a scene load and gets OnSingletonStart
 * once. After DestroySingleton, Instance builds a new one.
 */
using System;
using System.IO;
using PELRINEX.Libs;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// PELRINEXMonoSingleton's instance rules, driven through the engine stand-in's frames.
public class EngineTests
{
	public class ProbeSingleton : PELRINEXMonoSingleton<ProbeSingleton>
	{
		public int starts;
		protected override void OnSingletonStart() { starts++; }
	}

	[Fact]
	public void MonoSingletonLivesAcrossScenesAndIsNotRemadeAfterItsDestruction()
	{
		Engine.Reset(Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N")));
		Engine.RegisterScene("Empty", () => { });

		ProbeSingleton first = ProbeSingleton.Instance;
		Assert.Equal("(Singleton)ProbeSingleton", first.gameObject.name);
		Assert.Same(first, ProbeSingleton.Instance);
		new GameObject("Duplicate").AddComponent<ProbeSingleton>();
		Assert.Same(first, ProbeSingleton.Instance);

		SceneManager.LoadScene("Empty");
		Engine.Frame();
		Assert.True(first != null && ProbeSingleton.HasInstance);
		Assert.Equal(1, first.starts);
		Assert.Null(GameObject.Find("Duplicate"));

		first.DestroySingleton();
		Engine.Frame();
		Assert.True(first == null);
		ProbeSingleton second = ProbeSingleton.Instance;
		Assert.True(second != null && second != first);

		// Destroying the holder object directly, unlike DestroySingleton, leaves HasInstance false
		// and Instance null instead of making a new instance.
		UnityEngine.Object.Destroy(second.gameObject);
		Engine.Frame();
		Assert.False(ProbeSingleton.HasInstance);
		Assert.Null(ProbeSingleton.Instance);
	}
}
