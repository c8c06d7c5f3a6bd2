// The start: dotnet run --project example [-- commands.txt]; commands come from the file or from
// standard input, one a line, each echoed before it runs.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		Session.Start();
		for (string line; (line = input.ReadLine()) != null;)
		{
			Console.WriteLine("> " + line);
			Session.Run(line);
		}
		Session.End();
	}
}
