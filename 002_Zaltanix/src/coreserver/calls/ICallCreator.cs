namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// Makes new calls of one type for CallFactory.
	/// </summary>
	public interface ICallCreator
	{
		CallBase CreateCall();
	}
}
