using System;
using System.IO;
using FENLEVIA.Karvonite.Modeling;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace Tests.Modeling
{
	/// <summary>
	/// The sample assemblies the build copies to Samples/Library and Samples/Reference, and new
	/// models beside a copy of SampleLibrary.dll in a folder of their own.
	/// </summary>
	internal static class Samples
	{
		internal static readonly string ReferenceFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "Reference");

		internal static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "modeling-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "Library", "SampleLibrary.dll"), Path.Combine(dir, "SampleLibrary.dll"));
			return dir;
		}

		/// <summary>
		/// A new model whose reference paths find SampleReference.dll.
		/// </summary>
		internal static Model NewModel()
		{
			Model model = Model.CreateModel(Path.Combine(NewFolder(), "m.kvtmodel"), TargetPlatform.NETFramework40Id);
			model.UpdateReferencePaths(new[] { ReferenceFolder });
			return model;
		}

		internal static AssemblyElement AddLibrary(Model model)
		{
			return model.AddNewAssembly(Path.Combine(model.Path, "SampleLibrary.dll"));
		}

		internal static TypeElement AddType(AssemblyElement assembly, string name)
		{
			return assembly.AddType(assembly.ReflectedAssembly.GetType("SampleLibrary." + name));
		}
	}
}
