using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the game through the host, as a player would, and gathers what it prints.
	/// </summary>
	public class Session
	{
		/// <summary>
		/// From the main menu to the first level's objective screen.
		/// </summary>
		public const string IntoLevel = "tap Story\ntap 0\ntap Play\nwait 1";

		readonly StringWriter output = new StringWriter();

		public Session(string prefsFile = null)
		{
			System.Console.SetOut(output);
			Host.Program.Start(prefsFile);
		}

		/// <summary>
		/// Runs the commands, one a line, and returns all that was printed since the last call
		/// (the start included), so that what the test's own calls print is kept too; no script
		/// may have thrown.
		/// </summary>
		public string Run(string commands)
		{
			foreach (string line in commands.Split('\n'))
			{
				Host.Program.Run(line);
			}
			string printed = output.ToString();
			output.GetStringBuilder().Clear();
			// The engine logs a script's exception and goes on, as Unity does; no player action may throw.
			Assert.DoesNotContain("error: ", printed);
			return printed;
		}

		/// <summary>
		/// Commands hitting the items named prefix1 to prefixCOUNT.
		/// </summary>
		public static string Hits(string prefix, int count)
		{
			return string.Join("\n", Enumerable.Range(1, count).Select(i => "hit " + prefix + i));
		}

		/// <summary>
		/// The live (active) object of that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.Objects().FirstOrDefault(go => go.name == name);
		}
	}
}
