using System.Diagnostics;

namespace Siemens.MC.Drives.Common.StartdriveIntegrityWatcher
{
	/// <summary>
	/// runs the integrity checker app as a child process
	/// </summary>
	public class IntegrityListenerService : IIntegrityListenerService
	{
		/// <summary>
		/// Created once, eagerly; the private constructor keeps this the only instance.
		/// </summary>
		private static readonly IntegrityListenerService s_IntegrityListenerService = new IntegrityListenerService();

		private string m_ExecutablePath;

		private Process m_Process;

		// Prevent instantiation
		private IntegrityListenerService()
		{
		}

		/// <summary>
		/// returns the shared integrity listener service
		/// </summary>
		/// <returns>the one instance</returns>
		public static IIntegrityListenerService GetIntegrityListenerService()
		{
			return s_IntegrityListenerService;
		}

		/// <inheritdoc />
		public void Initialize(string executablePath)
		{
			m_ExecutablePath = executablePath;
		}

		/// <inheritdoc />
		public void StartListener()
		{
			// Initialize must run first so that a path is set.
			m_Process = Process.Start(m_ExecutablePath);
		}

		/// <inheritdoc />
		public void Cleanup()
		{
			// Cleanup before StartListener, or after an earlier Cleanup, does nothing.
			if (m_Process == null)
			{
				return;
			}

			// Kill only while it still runs; the handle is disposed either way.
			if (!m_Process.HasExited)
			{
				m_Process.Kill();
			}

			m_Process.Dispose();
			// Cleared so a second Cleanup returns early.
			m_Process = null;
		}
	}
}
