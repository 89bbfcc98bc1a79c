using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine
{
    /// <summary>
    /// Sends the server calls; Stop drops the calls still waiting.
    /// </summary>
    public interface IWebCallEngine
    {
        void Send(CallBase call);

        void Stop();
    }
}
