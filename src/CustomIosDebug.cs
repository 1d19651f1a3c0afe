/*
 * Declares the native _Debug import alongside a public Debug method taking a message.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public static class CustomIosDebug
{
	[DllImport("__Internal",EntryPoint="_Debug")]
	static extern void _Debug(string message);

	public static void Debug(string message)
	{ 
	}
}
