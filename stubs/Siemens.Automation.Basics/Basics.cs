// Plain stand-in for TIA Portal's framework Siemens.Automation.Basics, the host that loads DLCs.
// It holds only what MetaEncryptionDlc implements.
namespace Siemens.Automation.Basics
{
	/// <summary>
	/// an object that the host loads
	/// </summary>
	public interface IObject
	{
		PreDetachResults CanUnload { get; }

		string ClassName { get; }
	}

	/// <summary>
	/// a DLC that the host creates by its type name and attaches to a working context
	/// </summary>
	public interface IDlc : IObject
	{
		bool Attach(IWorkingContext workingContext);

		void PostAttach();

		void PreDetach();

		void Detach();

		IDlc Clone(IWorkingContext workingContext);

		IWorkingContext WorkingContext { get; }
	}

	/// <summary>
	/// the host's working context
	/// </summary>
	public interface IWorkingContext
	{
	}

	/// <summary>
	/// results of a pre-detach
	/// </summary>
	public enum PreDetachResults
	{
	}
}
