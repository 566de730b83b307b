using System;

// The host: builds the scene, then runs one command a line from standard input until it ends.
public static class Program
{
	public static void Main()
	{
		SceneBuilder.Build();
		string line;
		while ((line = Console.ReadLine()) != null) CommandRunner.Run(line, Console.Out);
	}
}
