namespace Siemens.MC.Drives.Common.StartdriveIntegrityWatcher
{
	/// <summary>
	/// starts and ends the integrity checker app
	/// </summary>
	public interface IIntegrityListenerService
	{
		/// <summary>
		/// keeps the path of the integrity checker app
		/// </summary>
		/// <param name="executablePath">full path of the integrity checker app</param>
		void Initialize(string executablePath);

		/// <summary>
		/// starts the integrity checker app
		/// </summary>
		void StartListener();

		/// <summary>
		/// ends the integrity checker app if it still runs
		/// </summary>
		void Cleanup();
	}
}
