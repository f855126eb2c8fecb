/*
 * Stand-in for BelraNor.dll, the plug-in's user-interface assembly, which is another program. The
 * installer only unpacks it, loads it and registers it with COM, so it holds no members.
 */
[assembly: System.Runtime.InteropServices.ComVisible(true)]
