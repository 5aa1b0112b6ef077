using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the game through the host, as a player would, and gathers what it prints.
	/// </summary>
	public class Session
	{
		readonly StringWriter output = new StringWriter();

		public Session(string prefsFile = null)
		{
			Console.SetOut(output);
			Host.Program.Start(prefsFile);
		}

		/// <summary>
		/// Runs the commands, one a line, and returns what they printed.
		/// </summary>
		public string Run(string commands)
		{
			output.GetStringBuilder().Clear();
			foreach (string line in commands.Split('\n'))
			{
				Host.Program.Run(line);
			}
			return output.ToString();
		}
	}
}
