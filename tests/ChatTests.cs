using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Host;
using Zaltanix.Messaging;
using zaltanix.core.game.chat;
using zaltanix.core.game.chat.events;
using ZombieMessage = Zaltanix.Zombies.Model.Chat.ChatMessage;

namespace ZaltanixTests
{
  public class ChatTests
  {
    static string Messages(params int[] times)
    {
      return "{\"messages\":[" + string.Join(",", times.Select(t =>
        "{\"id\":\"" + t + "\",\"senderId\":\"Raider#" + t + "\",\"message\":\"at " + t + "\",\"level\":1,\"elo\":10,\"timeStamp\":" + t + "}")) + "]}";
    }

    static List<IMessageBusEvent> Record<T>()
    {
      var events = new List<IMessageBusEvent>();
      ServerHelpers.Container.Resolve<IMessageBus>().Subscribe<T>(events.Add);
      return events;
    }

    [Fact]
    public void TheMainScenesChatReadsTheServersMessagesNewestFirstAndPublishes()
    {
      Game.Boot();
      var chat = Object.FindObjectOfType<ChatController>();
      Engine.StepUntil(() => chat.IsConnected, 200);

      var messages = chat.GetMessages();
      Assert.Equal(new[] { "Medic#0007", "Survivor#0001", "Raider#0042" }, messages.Select(m => m.SenderId));
      // The installer's factory makes the game's messages, which the chat views show.
      var first = Assert.IsType<ZombieMessage>(messages[0].Message);
      Assert.Equal("Need supplies at the junkyard", first.MessageText);
      Assert.Equal(9, first.Level);
      Assert.Equal(1700000120, first.TimeStamp);

      chat.PublishMessage("On my way");
      Engine.StepUntil(() => Server.Instance.Received.Last().Key == "ChatService/Publish", 200);
      Assert.Equal("On my way", Server.Instance.Received.Last().Value["Message"]);
    }

    [Fact]
    public void OnlyNewerMessagesAreAnnouncedAndAServerErrorDisconnectsUntilItAnswersAgain()
    {
      ServerHelpers.WithData(() =>
      {
        Game.Boot();
        var chat = Object.FindObjectOfType<ChatController>();
        var received = Record<ChatMessageReceivedEvent>();
        var disconnected = Record<ChatDisconnectEvent>();
        var connected = Record<ChatConnectEvent>();
        Engine.StepUntil(() => chat.IsConnected, 200);
        Assert.Equal(2, chat.GetMessages().Count);

        // The server sends its whole list again; only the message after the last one read is new.
        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, "ChatService", "Messages.json"), Messages(100, 200, 300));
        Time.Skip(6);
        Engine.StepUntil(() => received.Count > 0, 200);
        var e = (ChatMessageReceivedEvent)received.Single();
        Assert.Equal(new[] { "Raider#300" }, e.Senders);
        Assert.Equal("at 300", e.Messages[0].MessageText);
        Assert.Equal(new[] { 300, 200, 100 }, chat.GetMessages().Select(m => m.Message.TimeStamp));

        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, "ChatService", "Messages.json"), "{\"errorCode\":5}");
        Time.Skip(6);
        Engine.StepUntil(() => !chat.IsConnected, 200);
        Assert.Single(disconnected);

        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, "ChatService", "Messages.json"), Messages(100, 200, 300, 400));
        Time.Skip(6);
        Engine.StepUntil(() => chat.IsConnected, 200);
        Assert.Single(connected);
        Assert.Equal(4, chat.GetMessages().Count);
        Assert.Single(received);
      }, "login", ServerHelpers.Shipped("login"), "ChatService/Messages", Messages(100, 200));
    }

    [Fact]
    public void TheInGameChatTestSceneMakesItsCustomMessagesAndPasses()
    {
      Game.Boot();
      IntegrationTest.Passed = null;
      UnityEngine.SceneManagement.SceneManager.LoadScene("TestChat");
      Engine.Steps(3);
      Assert.True(IntegrationTest.Passed);
    }
  }
}
