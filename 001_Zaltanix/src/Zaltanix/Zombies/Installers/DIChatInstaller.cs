using zaltanix.core.game.chat;
using Zaltanix.Zombies.Controllers.Chat;
using Zaltanix.Zombies.Model.Chat;
using UnityEngine;
using Zenject;
using ChatMessage = Zaltanix.Zombies.Model.Chat.ChatMessage;

namespace Zaltanix.Zombies.Installers
{
    /// <summary>
    /// Registers the chat settings, the chat controller, the pooled message views and a chat message factory; the inspector
    /// fields must be assigned in the scene.
    /// </summary>
    public class DIChatInstaller : MonoInstaller
    {
        public ChatSettings chatSettings;
        public ChatController chatController;
        public ChatMessagesController chatMessagesController;
        
        public override void InstallBindings()
        {
            Container.Bind<ChatSettings>().FromInstance(chatSettings).AsSingle();
            Container.Bind<ChatController>().FromInstance(chatController).AsSingle();
            Container.Bind<ChatMessagesController>().FromInstance(chatMessagesController).AsSingle();
            
            // Each factory Create call builds a new ChatMessage handed out as IChatMessage.
            Container.BindFactory<IChatMessage, ChatMessageFactory>().To<ChatMessage>();
        }
    }
}
