using System;
using System.IO;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Common.MetaEncryptionService.Sign;
using Siemens.MC.Drives.Common.StartdriveIntegrityWatcher;

namespace Siemens.MC.Drives.Common.MetaEncryptionService
{
	class MetaEncryptionDlc: IDlc
	{

		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// initializes, if necessary, the members and starts the integrity listener
		/// </summary>
		/// <param name="workingContext">see <see cref="IWorkingContext"/></param>
		/// <returns>false if no working context is given, otherwise true</returns>
		public bool Attach(IWorkingContext workingContext)
		{
			// If the signer check fails, Attach still reports success so the host keeps loading,
			// but no listener starts and WorkingContext stays null.
			if(!SignManager.Instance.IsAssemblySignedBySiemens(Assembly.GetAssembly(typeof(MetaEncryptionDlc))))
			{
				return true;
			}

			// The null check comes after the signer check, so a build that fails that check
			// returns true even when the context is null.
			if (workingContext == null)
			{
				return false;
			}
			m_WorkingContext = workingContext;
			
			m_IntegrityListenerService = IntegrityListenerService.GetIntegrityListenerService();
			// The checker executable is resolved against the application's base directory, not
			// against this assembly's folder.
			string executablePath = GetExecutablePath(IntegrityCheckerApp);
			// The listener is initialized with the path before StartListener is called.
			m_IntegrityListenerService.Initialize(executablePath);
			m_IntegrityListenerService.StartListener();
				
			return true;
		}

		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// does nothing
		/// </summary>
		public void PostAttach()
		{
		}

		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// unattach function
		/// </summary>
		public void PreDetach()
		{
			// This uses the same gate as Attach, so cleanup runs only in builds where Attach could
			// have started the listener. The null-conditional call covers Attach returning early
			// on a null context.
			if (!SignManager.Instance.IsAssemblySignedBySiemens(Assembly.GetAssembly(typeof(MetaEncryptionDlc))))
			{
				return;
			}
			m_IntegrityListenerService?.Cleanup();
		}

		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// does nothing
		/// </summary>
		public void Detach()
		{
		}

		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// cloning is not supported
		/// </summary>
		/// <param name="workingContext">see <see cref="IWorkingContext"/></param>
		/// <returns>always null</returns>
		public IDlc Clone(IWorkingContext workingContext)
		{
			return null;
		}

		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// IObject.CanUnload
		/// </summary>
		public PreDetachResults CanUnload
		{
			get;
		}

		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// IObject.ClassName
		/// </summary>
		public string ClassName
		{
			get;
		}

		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// working context
		/// </summary>
		public IWorkingContext WorkingContext
		{
			get { return m_WorkingContext; }
		}

		//---------------------------------------------------------------------------------------------
		/// <summary>
		/// returns the path of the executable
		/// </summary>
		/// <param name="executableName">name of the executable</param>
		/// <returns>full qualified path of the executable</returns>
		private static string GetExecutablePath(string executableName)
		{
			// For example, a base directory of "D:\App\" gives "D:\App\" followed by the checker
			// file name.
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, executableName);
		}

		#region Fields

		/// <summary>
		/// the working context
		/// </summary>
		IWorkingContext m_WorkingContext;
		private IIntegrityListenerService m_IntegrityListenerService;
		private const string IntegrityCheckerApp = "Siemens.MC.Drives.Common.StartdriveIntegrityService.exe";

		#endregion
	}
}
