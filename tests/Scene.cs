/*
 * Resets the engine and console capture, drives the program with input lines, and counts active
 * objects by name or exact printed lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh run of the program: empty PlayerPrefs and the menu loaded.</summary>
public abstract class Scene
{
	protected readonly StringWriter output = new StringWriter();

	protected Scene()
	{
		Open();
	}

	/// <summary>
	/// Tests can call this again to reopen, for example offline; clearing the shared output first
	/// means Printed only counts text since the latest open.
	/// </summary>
	protected void Open(bool online = true)
	{
		Engine.Reset();
		AdmobManager._instance = null;
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		output.GetStringBuilder().Clear();
		System.Console.SetOut(output);
		Program.Open();
	}

	protected static void Run(string line)
	{
		Program.Run(line);
	}

	protected static int Count(string name)
	{
		return Engine.objects.Count(go => go.activeInHierarchy && go.name == name);
	}

	protected int Printed(string line)
	{
		// Each line is trimmed, so a trailing "\r" or indentation still matches.
		return output.ToString().Split('\n').Count(l => l.Trim() == line);
	}
}
