using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh engine whose PlayerPrefs and data folder live in a new temporary folder.
public abstract class TestHost : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "farm-game-test-" + Guid.NewGuid().ToString("N"));

	protected TestHost() { Host.Reset(folder); }

	public void Dispose()
	{
		Host.Reset(folder);
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}

	protected static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		var g = new GameObject(name, components);
		g.transform.parent = parent;
		return g;
	}
}
