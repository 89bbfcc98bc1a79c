/*
 * Adds nothing; all pooled view handling comes from PooledByTypeController.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Controllers.Chat
{
	public class ChatMessagesController : PooledByTypeController
	{
		
	}
}
