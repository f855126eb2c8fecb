/*
 * Stand-in for BelraNorHost.dll, the plug-in's host assembly, which is another program. The
 * installer only unpacks it, loads it and registers it with COM, so it holds no members.
 */
[assembly: System.Runtime.InteropServices.ComVisible(true)]
