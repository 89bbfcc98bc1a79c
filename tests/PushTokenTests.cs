/*
 * Checks when the push token is sent to the server with UserService/UpdateToken, driven by the
 * last_token and last_token_version player prefs.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;
using Zaltanix.Host;
using Zaltanix.Kernel;
using zaltanix.game.remotepush;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class PushTokenTests
  {
    /// <summary>
    /// Counts the UpdateToken calls the server received, holding the lock on its Received list
    /// while reading.
    /// </summary>
    static int UpdateTokenCalls() { lock (Server.Instance.Received) return Server.Instance.Received.Count(c => c.Key == "UserService/UpdateToken"); }

    [Fact]
    public void AfterLoginWithNoTokenAndANewVersionTheTokenIsSentAndSaved()
    {
      GoogleCloudMessagingManager.Clear();
      Game.FreshPrefs();
      // 0.9 is below the 1.0 saved afterwards, so with no saved token this boot demands one.
      PlayerPrefs.SetFloat("last_token_version", 0.9f);
      Game.Boot(keepPrefs: true);
      Assert.True(Engine.StepUntil(() => PlayerPrefs.GetString("last_token", "") != "", 30));

      string token = PlayerPrefs.GetString("last_token", "");
      Assert.StartsWith("zaltanix-host:", token);
      Assert.Equal(1.0f, PlayerPrefs.GetFloat("last_token_version", 0f));
      var sent = Server.Instance.Received.Last(c => c.Key == "UserService/UpdateToken");
      Assert.Equal(token, sent.Value["token"]);
      Assert.Equal("English", sent.Value["language"]);
    }

    [Fact]
    public void ASavedTokenSkipsTheLoginRequestButEventRequestTokenAsksAndARefusalClearsIt()
    {
      WithData(() =>
      {
        GoogleCloudMessagingManager.Clear();
        Game.FreshPrefs();
        // With a token already saved, the login requests none, even though the saved version is
        // older.
        PlayerPrefs.SetString("last_token", "old-token");
        PlayerPrefs.SetFloat("last_token_version", 0.9f);
        Game.Boot(keepPrefs: true);
        Engine.Steps(10);
        Assert.Equal(0, UpdateTokenCalls());
        Assert.True(Game.Logged("#push# Token not demanded"));

        // Requesting a token sends exactly one call, and its errorCode 4 answer leads to the saved
        // token being deleted.
        Container.Resolve<IMessageBusGlobalSubscriber>().Notify<EventRequestToken>(new EventRequestToken());
        Assert.True(Engine.StepUntil(() => !PlayerPrefs.HasKey("last_token"), 30));
        Assert.Equal(1, UpdateTokenCalls());
      }, "login", Shipped("login"), "UserService/UpdateToken", "{ \"errorCode\": 4 }");
    }
  }
}
