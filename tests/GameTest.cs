using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Each test gets the example's scene, built anew, and types commands into it as a user would. </summary>
public abstract class GameTest
{
	protected readonly StringWriter Out = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(Out);
		SceneBuilder.Build();
	}

	/// <summary> Runs the command lines; returns what they printed, engine log lines included. </summary>
	protected string Run(params string[] lines)
	{
		int start = Out.GetStringBuilder().Length;
		foreach (string line in lines) CommandRunner.Run(line, Out);
		return Out.ToString().Substring(start);
	}

	/// <summary> Selects the level, leaves the brief and lets the level begin. </summary>
	protected string StartLevel(int level) =>
		Run("call Menu_LevelSelect_NGUI SelectLevel " + level, "call SetLoadScreenValues BriefScreenDoneClosing false", "frames 5");

	protected static GameObject Obj(string name) => CommandRunner.Find(name);
}
