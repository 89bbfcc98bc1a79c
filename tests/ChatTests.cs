/*
 * Boots the game, steps the engine until the ChatController connects, then checks its message
 * list, the chat events on the bus, the requests the server received and the rows of the chat
 * menu. The server answers from files in its data folder. Several tests rewrite
 * ChatService/Messages.json and call Time.Skip(6) before stepping, and they rely on that skip for
 * the controller to read the new reply. Server.Instance.Received keeps each request as a key and a
 * value, in arrival order.
 */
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
    /// <summary>
    /// Builds a reply in the server's chat shape, one message per value t: id and timestamp t,
    /// sender Raider#t, text "at t", level 1 and elo 10. Messages(100, 200) gives senders
    /// Raider#100 and Raider#200; with no values the list is empty.
    /// </summary>
    static string Messages(params int[] times)
    {
      return "{\"messages\":[" + string.Join(",", times.Select(t =>
        "{\"id\":\"" + t + "\",\"senderId\":\"Raider#" + t + "\",\"message\":\"at " + t + "\",\"level\":1,\"elo\":10,\"timeStamp\":" + t + "}")) + "]}";
    }

    static List<IMessageBusEvent> Record<T>()
    {
      var events = new List<IMessageBusEvent>();
      // The subscription is never disposed, so the list keeps filling for the rest of the test.
      // Its items are IMessageBusEvent and must be cast to T.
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
      // GetMessages gives the full sender id, with its #tag.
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
        // Single fails if 100 or 200 were announced again: the event carries only what is newer
        // than the last message read, which here is 300.
        var e = (ChatMessageReceivedEvent)received.Single();
        Assert.Equal(new[] { "Raider#300" }, e.Senders);
        Assert.Equal("at 300", e.Messages[0].MessageText);
        Assert.Equal(new[] { 300, 200, 100 }, chat.GetMessages().Select(m => m.Message.TimeStamp));

        // An error code in place of a list makes the controller disconnect and publish the
        // disconnect event once.
        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, "ChatService", "Messages.json"), "{\"errorCode\":5}");
        Time.Skip(6);
        Engine.StepUntil(() => !chat.IsConnected, 200);
        Assert.Single(disconnected);

        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, "ChatService", "Messages.json"), Messages(100, 200, 300, 400));
        Time.Skip(6);
        Engine.StepUntil(() => chat.IsConnected, 200);
        Assert.Single(connected);
        Assert.Equal(4, chat.GetMessages().Count);
        // After reconnecting, the controller holds all four messages, yet 400 raises no received
        // event, so the one event for 300 is still the only one.
        Assert.Single(received);
      }, "login", ServerHelpers.Shipped("login"), "ChatService/Messages", Messages(100, 200));
    }

    /// <summary>The chat menu's rows, top to bottom: the pool they came from ("own"/"other"), name and text.</summary>
    static string[] Rows()
    {
      // Only active children are listed, so rows that are switched off are left out. A row named
      // ChatMessageView_own(Clone) gives "own", followed by its UserName and Message texts.
      var list = GameObject.Find("UI_ChatMenu").transform.Find("Messages");
      return list.Cast<Transform>().Where(r => r.gameObject.activeSelf).Select(r =>
        r.name.Replace("ChatMessageView_", "").Replace("(Clone)", "") + " " + r.Find("UserName").GetComponent<TMPro.TextMeshProUGUI>().text
        + ": " + r.Find("Message").GetComponent<TMPro.TextMeshProUGUI>().text).ToArray();
    }

    static int Publishes() { return Server.Instance.Received.Count(r => r.Key == "ChatService/Publish"); }

    [Fact]
    public void TheChatButtonOpensTheChatWithOwnAndOthersRowsAndTheInputSendsAndShowsAMessageButNotAnEmptyOne()
    {
      Game.Boot();
      Engine.StepUntil(() => Object.FindObjectOfType<ChatController>().IsConnected, 200);
      Program.Run("click ChatButton");
      Engine.Steps(5);
      Assert.Equal(new[] { "UI_ChatMenu" }, DoozyUI.UIManager.GetVisibleUIElementElementNames());
      // The menu lists rows in the reverse of GetMessages' order, and the name column drops the
      // sender's #tag, so Raider#0042 shows as Raider.
      Assert.Equal(new[] { "other Raider: Anyone up for a raid?", "own Survivor: Count me in", "other Medic: Need supplies at the junkyard" }, Rows());
      // Level and arena icon by elo (900 lies in arena_1's range; 1500 in none).
      var rows = GameObject.Find("UI_ChatMenu").transform.Find("Messages");
      Assert.Equal("(3)", rows.GetChild(1).Find("Level").GetComponent<TMPro.TextMeshProUGUI>().text);
      Assert.Equal("pin_arena_1", rows.GetChild(1).Find("ArenaIcon").GetComponent<UnityEngine.UI.Image>().sprite.name);
      Assert.Null(rows.GetChild(2).Find("ArenaIcon").GetComponent<UnityEngine.UI.Image>().sprite);

      int before = Publishes();
      // Finishing input edition with text publishes it and adds an own row at once, whose
      // timestamp shows 0 s.
      Program.Run("send UI_ChatMenu OnInputEditionFinished Hello there");
      Assert.True(Engine.StepUntil(() => Publishes() == before + 1, 200));
      Assert.Equal("Hello there", Server.Instance.Received.Last(r => r.Key == "ChatService/Publish").Value["Message"]);
      Assert.Equal("own Survivor: Hello there", Rows().Last());
      Assert.Equal("0 s", rows.GetChild(3).Find("TimeStamp").GetComponent<TMPro.TextMeshProUGUI>().text);

      Program.Run("send UI_ChatMenu OnInputEditionFinished");
      Engine.Steps(30);
      // An empty input publishes nothing within 30 steps and adds no row, so the count stays one
      // above before and there are still four rows.
      Assert.Equal(before + 1, Publishes());
      Assert.Equal(4, Rows().Length);

      Program.Run("click CloseButton");
      Engine.Steps(5);
      // Intersect keeps only these three names, in the UI manager's order, so other visible
      // elements don't matter and the chat menu must be gone.
      Assert.Equal(new[] { UIScenes.MainMenu, "UI_BaseCampMenu" }, DoozyUI.UIManager.GetVisibleUIElementElementNames().Intersect(new[] { UIScenes.MainMenu, "UI_BaseCampMenu", "UI_ChatMenu" }));
    }

    [Fact]
    public void TheOpenChatKeepsItsNewestRowsSkipsTheServersCopyOfOwnMessagesAndReloadsOnReconnectWithoutDoubles()
    {
      var file = Path.Combine("ChatService", "Messages.json");
      ServerHelpers.WithData(() =>
      {
        Game.Boot();
        var chat = Object.FindObjectOfType<ChatController>();
        Engine.StepUntil(() => chat.IsConnected, 200);
        Program.Run("click ChatButton");
        Engine.Steps(5);
        // Sixty messages were loaded but the menu shows 50 rows, starting at 11, so the rows hold
        // 11 to 60, the newest 50.
        Assert.Equal(50, Rows().Length);
        Assert.Equal("other Raider: at 11", Rows()[0]);

        // The player's own message (61) was shown when sent; only the other's new one is added.
        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, file), Messages(Enumerable.Range(1, 62).ToArray()).Replace("Raider#61", "Survivor#0001"));
        Time.Skip(6);
        Engine.StepUntil(() => Rows().Last() == "other Raider: at 62", 200);
        // Adding 62 drops the oldest row, leaving 12 to 60 and then 62, still 50 rows.
        Assert.Equal(50, Rows().Length);
        Assert.DoesNotContain(Rows(), r => r.StartsWith("own"));

        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, file), "{\"errorCode\":5}");
        Time.Skip(6);
        Engine.StepUntil(() => !chat.IsConnected, 200);
        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, file), Messages(Enumerable.Range(1, 62).ToArray()).Replace("Raider#61", "Survivor#0001"));
        Time.Skip(6);
        Engine.StepUntil(() => chat.IsConnected, 200);
        // One more step after IsConnected comes before the reloaded rows are read; the assertions
        // rely on it.
        Engine.Step();
        // The reload shows every message again, the player's own among them.
        Assert.Equal(50, Rows().Length);
        // The reload takes the newest 50 of 62, which is 13 to 62, so 61 sits at index 48 as an
        // own row and appears only once.
        Assert.Equal(new[] { "other Raider: at 13", "own Survivor: at 61", "other Raider: at 62" }, new[] { Rows()[0], Rows()[48], Rows().Last() });
      }, "login", ServerHelpers.Shipped("login"), "ChatService/Messages", Messages(Enumerable.Range(1, 60).ToArray()));
    }

    [Fact]
    public void TheInGameChatTestSceneMakesItsCustomMessagesAndPasses()
    {
      Game.Boot();
      // Passed is reset first so that a value left by an earlier test cannot make this one pass.
      // The scene must set it within three steps.
      IntegrationTest.Passed = null;
      UnityEngine.SceneManagement.SceneManager.LoadScene("TestChat");
      Engine.Steps(3);
      Assert.True(IntegrationTest.Passed);
    }
  }
}
