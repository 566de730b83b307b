using System;
using System.IO;
using System.Linq;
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
		// As in a new run, no singleton of an earlier test's scene is left.
		foreach (var f in typeof(Persistent).Assembly.GetTypes().SelectMany(t => t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)))
			if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.IsGenericTypeDefinition) f.SetValue(null, null);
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

	// Level 10 has no tutorial, so flight messages stand alone.
	protected string Go(int level = 10) => StartLevel(level);
	protected string Frames(int n) => Run("frames " + n);
	protected string At(int x, int y, int z, int yaw = 0) => Run($"call plane setPlanePosition {x},{y},{z} 0,{yaw},0");
	protected string Teleport(string xyz, int frames = 3) => Run("call plane setPlanePosition " + xyz + " 0,0,0", "frames " + frames);
	protected string Start() => Run("call door OnClick", "call engine OnClick", "call ThrottleLever OnDrag 0,1000");
	protected static Motorcycle_Controller Plane => Motorcycle_Controller.Instance;
	protected static CockpitManager Cockpit => CockpitManager.Instance;
	protected static string Label(string n) => Obj(n).GetComponent<UILabel>().text;
	protected static string Top => Label("BatteryTopLabel");
	protected static string Bottom => Label("BatteryBottomLabel");
	protected static string Annunciator => Cockpit.AnnunciatorLabel.text;
	protected static string Readout => DistanceFromDest.Instance.SelfTextMesh.text;
	protected static Vector3 Pos(string n) => Obj(n).transform.position;
	protected static bool On(string n) => Obj(n).activeSelf;
	protected static bool Playing(string clip) => SoundHandler.self.GetComponents<AudioSource>().Any(s => s.clip.name == clip && s.isPlaying);
	protected static void Near(float want, float got, float tol = 0.01f) => Assert.InRange(got, want - tol, want + tol);
}
