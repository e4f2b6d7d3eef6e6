/*
 * Holds a console command's name, the method name it maps to, and optional autocomplete arguments.
 */
using UnityEngine;

public struct RNRConsoleCommand
{
	public string Name;
	public string Method;
	public string[] AutoCompleteArgs;
	
	
	public RNRConsoleCommand(string aName, string aMethod, params string[] aAutoCompleteArgs)
	{
		Name = aName;
		Method = aMethod;
		AutoCompleteArgs = aAutoCompleteArgs;
	}
	
}
