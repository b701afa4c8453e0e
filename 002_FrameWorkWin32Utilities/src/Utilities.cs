/*
 * Writes diagnostics: framework lines go to standard error with a category tag, "WPF" by default;
 * user lines go to Debug output only for a matching user.
 */
using System;
using System.Diagnostics;

namespace FrameWork.Win32Utilities;

public partial class Utilities
{
	private static bool? _HasZennoNiaHardware;

	public static void FrameworkDebugOutput(string str)
	{
		FrameworkDebugOutput(str, "WPF");
	}

	/// <summary>
	/// Writes one line, marked with its category, to standard error.
	/// </summary>
	public static void FrameworkDebugOutput(string str, string category)
	{
		Console.Error.WriteLine("[" + category + "] " + str);
	}

	public static void UserDebugOutput(string user, string outp)
	{
		string environmentVariable = Environment.GetEnvironmentVariable("username");
		// A name of one character or less on either side, or equal names, lets the output through,
		// so user "a" always prints.
		if (environmentVariable.Length <= 1 || user.Length <= 1 || string.Compare(environmentVariable, user) == 0)
		{
			Debug.Print(outp);
		}
	}
}
