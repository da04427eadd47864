// Stand-in for the outside Android toast plugin (not the plugin): a toast is a console line.
using System;

public static class AndroidNativeFunctions {

	public static void ShowToast (string message, bool longDuration) {
		Console.WriteLine ("Toast: " + message);
	}
}
