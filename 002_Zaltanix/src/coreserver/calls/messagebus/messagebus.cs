// The namespace of the server calls' bus messages, which ItemSystem imports; its only message,
// OnCallBaseOk, lives beside CallBase, where QuestsSystem finds it.
namespace zaltanix.coreserver.calls.messagebus
{
}
