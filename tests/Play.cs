using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program's host, as `dotnet run --project example` does, and feeds it commands; the
/// engine, id.net and the branding flags start as a new run has them.
/// </summary>
public abstract class Play {
	readonly StringWriter output = new StringWriter();

	protected Play() {
		Idnet.I = new Idnet();
		BrandingScript.CanClick = true;
		Environment.SetEnvironmentVariable("IDNET_NICKNAME", null);
		Console.SetOut(output);
	}

	protected Host host;

	protected string Start(string url = "http://localhost/game/") {
		host = new Host(url);
		return Printed();
	}

	protected string Run(params string[] commands) {
		foreach (string command in commands) host.Command(command);
		return Printed();
	}

	string Printed() {
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}

	protected static string[] Repeat(int times, params string[] commands) {
		return Enumerable.Repeat(commands, times).SelectMany(c => c).ToArray();
	}

	protected static string[] Kill(int from, int to) {
		return Enumerable.Range(from, to - from + 1).Select(i => "send Enemy" + i + " TakeDamage 100").ToArray();
	}

	protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	protected static player_controller Player { get { return Find<player_controller>("Player"); } }

	protected static string[] GodMode = { "hold C", "press G", "release C" };
}
