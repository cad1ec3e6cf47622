/*
 * Creates the DLC by its type name, as the host does, and runs its lifecycle, expecting Attach to
 * return true while WorkingContext and Clone stay null. Then checks that the sign manager throws
 * on a null assembly and reports the tested assemblies as not signed.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Common.MetaEncryptionService.Sign;
using Xunit;

namespace Tests
{
	public class SecurityTests
	{
		class WorkingContext : IWorkingContext
		{
		}

		[Fact]
		public void DlcLifecycleOnUnsignedBuildStartsNothing()
		{
			var type = Type.GetType("Siemens.MC.Drives.Common.MetaEncryptionService.MetaEncryptionDlc, MetaEncryptionService", true);
			// Passing true lets CreateInstance use a non-public parameterless constructor.
			var dlc = (IDlc)Activator.CreateInstance(type, true);
			var workingContext = new WorkingContext();

			Assert.True(dlc.Attach(workingContext));
			Assert.Null(dlc.WorkingContext);
			dlc.PostAttach();
			Assert.Null(dlc.Clone(workingContext));
			dlc.PreDetach();
			dlc.Detach();
		}

		[Fact]
		public void IsAssemblySignedBySiemens()
		{
			var signManager = SignManager.Instance;

			Assert.Throws<ArgumentNullException>(() => signManager.IsAssemblySignedBySiemens(null));
			// Even the assembly that holds SignManager is expected not to count as signed.
			Assert.False(signManager.IsAssemblySignedBySiemens(typeof(SignManager).Assembly));
			Assert.False(signManager.IsAssemblySignedBySiemens(typeof(Assert).Assembly));
			Assert.False(signManager.IsAssemblySignedBySiemens(typeof(Assert).Assembly));
		}
	}
}
