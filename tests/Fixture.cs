/*
 * Compiles C# source into assemblies under one temporary folder that is unique to each run. The
 * folder is created on demand.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;

/// <summary>Assemblies the tests compile, in a folder of their own.</summary>
internal static class Fixture
{
	internal static readonly string Dir = Path.Combine(Path.GetTempPath(), "vee-fixture-" + Guid.NewGuid().ToString("N"));

	internal static string Compile(string fileName, string source, params string[] references)
	{
		Directory.CreateDirectory(Dir);
		CompilerParameters parameters = new CompilerParameters(references);
		parameters.OutputAssembly = Path.Combine(Dir, fileName);
		// An output name ending in ".exe" yields an executable; any other name yields a library.
		parameters.GenerateExecutable = fileName.EndsWith(".exe");
		CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
		// Only the first compiler error is reported.
		if (results.Errors.HasErrors)
			throw new InvalidOperationException(results.Errors[0].ToString());
		return parameters.OutputAssembly;
	}
}
