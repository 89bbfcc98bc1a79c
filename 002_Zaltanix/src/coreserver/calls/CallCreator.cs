/*
 * Zenject factory for one call type. Once injected, it registers itself in CallFactory under
 * typeof(T), and CreateCall then returns a new T from Create.
 */
using UnityEngine;
using Zenject;
using zaltanix.security;
using zaltanix.json;

namespace zaltanix.coreserver.calls
{
    public class CallCreator<T> : Factory<T>, ICallCreator where T : CallBase
    {
        [Inject]
        CallFactory             callFactory;

        [Inject]
        public void OnInject()
        {
            callFactory.Add(typeof(T), this );
        }

        public virtual CallBase CreateCall()
        {
            return Create();
        }
    }
}
