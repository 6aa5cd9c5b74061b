using System;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the process: tests run one at a time, each on an empty scene
// with no connection left queued by the test before.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
	protected EngineTest()
	{
		PlayerLoop.Reset();
		LayerConnection.connectionAllRemove();
	}

	// Runs frames, paced to the wall clock, until the condition holds or the seconds pass.
	protected static bool RunUntil(Func<bool> condition, double seconds = 10)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition())
		{
			if (DateTime.Now > end)
			{
				return false;
			}
			PlayerLoop.RunFrame();
			Thread.Sleep(5);
		}
		return true;
	}
}
