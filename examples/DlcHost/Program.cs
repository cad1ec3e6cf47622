using System;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Common.MetaEncryptionService.Sign;

namespace DlcHost
{
	/// <summary>
	/// the host's working context
	/// </summary>
	class WorkingContext : IWorkingContext
	{
	}

	/// <summary>
	/// does TIA Portal's part: creates the DLC by its type name and drives it
	/// </summary>
	static class Program
	{
		static void Main(string[] args)
		{
			// The true flag makes a missing assembly or type throw here instead of giving null.
			var type = Type.GetType("Siemens.MC.Drives.Common.MetaEncryptionService.MetaEncryptionDlc, MetaEncryptionService", true);
			// The true argument lets a non-public parameterless constructor be used.
			var dlc = (IDlc)Activator.CreateInstance(type, true);
			var workingContext = new WorkingContext();
			Console.WriteLine("Attach returned " + dlc.Attach(workingContext));
			dlc.PostAttach();
			// Clone may give null, which is printed as the word "null".
			Console.WriteLine("Clone returned " + (dlc.Clone(workingContext)?.ToString() ?? "null"));
			dlc.PreDetach();
			dlc.Detach();

			foreach (var path in args)
			{
				// LoadFrom throws on a path that cannot be loaded, which ends the loop.
				var signed = SignManager.Instance.IsAssemblySignedBySiemens(Assembly.LoadFrom(path));
				Console.WriteLine(path + (signed ? " is" : " is not") + " signed by SIEMENS AG");
			}
		}
	}
}
