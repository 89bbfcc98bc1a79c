/*
 * Registers an integer instance, the scene's chat settings and chat controller, and a message
 * factory that builds CustomChatMessage for the chat test; Zenject fills that message's integer
 * constructor parameter from the bound integer.
 */
using Zenject;
using zaltanix.core.game.chat;

namespace Zaltanix.Tests.Chat
{
	public class TestChatInstaller : MonoInstaller
	{
		public ChatSettings chatSettings;
		public ChatController chatController;

		public override void InstallBindings()
		{
			Container.Bind<int>().FromInstance(123456789);
			Container.Bind<ChatSettings>().FromInstance(chatSettings).AsSingle();
			Container.Bind<ChatController>().FromInstance(chatController).AsSingle();

			Container.BindFactory<IChatMessage, ChatMessageFactory>().To<CustomChatMessage>();
		}
	}
}
