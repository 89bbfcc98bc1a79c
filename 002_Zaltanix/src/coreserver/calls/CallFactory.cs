using System;
using System.Collections.Generic;

namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// Creates calls by type through the creators that registered themselves.
	/// </summary>
	public class CallFactory
	{
		private Dictionary<Type, ICallCreator> _creators = new Dictionary<Type, ICallCreator>();

		public void Add(Type callType, ICallCreator creator)
		{
			_creators[callType] = creator;
		}

		public T Create<T>() where T : CallBase
		{
			return (T)_creators[typeof(T)].CreateCall();
		}
	}
}
