using System;

namespace Zaltanix.Kernel.Tasking
{
	/// <summary>
	/// A job that runs once: Then chains what runs after it succeeds, Run starts it.
	/// </summary>
	public interface Promise
	{
		Promise Then(Action thenAction);

		void Run();
	}
}
