/*
 * Stand-in for regasm.exe, the Windows tool that registers a .NET assembly with COM, which Mono
 * lacks. It takes the arguments AssemblyHelper passes ("assembly" /tlb[:file] [/codebase]), loads
 * the assembly and writes the type library it is asked for (the assembly's path with .tlb for a
 * bare /tlb) as a text list of the assembly and its COM-visible types. It registers nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

static class Program {
    static void Main(string[] args) {
        string assemblyPath = args[0];
        string tlb = args.First(a => a.StartsWith("/tlb"));
        string tlbPath = tlb.StartsWith("/tlb:") ? tlb.Substring(5) : Path.ChangeExtension(assemblyPath, ".tlb");

        Assembly assembly = Assembly.LoadFrom(assemblyPath);
        File.WriteAllLines(tlbPath, new[] { assembly.FullName }
            .Concat(assembly.GetExportedTypes().Where(Marshal.IsTypeVisibleFromCom).Select(t => t.FullName)));
        Console.WriteLine("Type library {0} written for {1}.", tlbPath, assembly.GetName().Name);
    }
}
