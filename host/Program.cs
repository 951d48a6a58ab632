// The start: registers the game's scenes, builds the loading scene and runs frames while it reads
// commands, one a line, from standard input or from the file given as the first argument.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		Commands commands = Commands.Launch();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (!commands.Run(line))
			{
				break;
			}
		}
	}
}
