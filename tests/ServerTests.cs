/*
 * Checks the server layer end to end. The boot logs in and fills the catalog, user model and
 * session, while a refused login publishes LoginErrorEvent and stays in the boot scene. Calls made
 * through CallFactory run their callbacks and publish OnCallBaseOk only on success. A sync error
 * logs in again and drops waiting calls, and the server clock publishes elapsed seconds. WithData
 * swaps the answers of single commands.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.Host;
using zaltanix.corebase;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.kernel;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class ServerTests
  {
    [Fact]
    public void BootLogsInAndTheModelsHoldTheCatalogAndThePlayer()
    {
      Game.Boot();
      // One log line reports the user and the resources the login loaded.
      Assert.True(Game.Logged("Logged in as player1; resources: supplies=500, materials=300, gems=50"));
      Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);

      var catalog = Container.Resolve<IGameStaticModel>();
      Assert.Equal("gems", catalog.GetPremiumResourceId());
      Assert.Contains("TUTORIAL", catalog.Arenas);
      Assert.Equal("player1", catalog.LocalUserId);
      Assert.Equal("session-player1", Container.Resolve<CoreServerSettings>().session);
      var user = Container.ResolveId<zaltanix.corebase.user.UserModel>("localplayer");
      Assert.Equal(50, user.resources["gems"].Value);
      Assert.Equal("Survivor#0001", user.nick.Value);
    }

    [Fact]
    public void ARefusedLoginPublishesLoginErrorAndTheBootStops()
    {
      WithData(() =>
      {
        Game.FreshPrefs();
        Debug.lines.Clear();
        Program.Start(0);
        // Recording starts before the engine steps, which is where the test expects the login
        // answer.
        var errors = Record<LoginErrorEvent>();
        var oks = Record<LoginOkEvent>();
        Engine.Steps(60);

        var error = (LoginErrorEvent)Assert.Single(errors);
        Assert.Equal(12, error.errorCode);
        Assert.Equal(TaskLogin.LOGIN_FAILED, error.result);
        Assert.Empty(oks);
        // After the failure the game stays in the boot scene, and the catalog has no resources.
        Assert.Equal(Scenes.Boot, SceneManager.GetActiveScene().name);
        Assert.Empty(Container.Resolve<IGameStaticModel>().Resources);
      }, "login", "{ \"errorCode\": 12 }");
    }

    [Fact]
    public void EchoThroughCallFactoryComesBackWithTheAnswerThenOnCallBaseOk()
    {
      Game.Boot();
      var oks = Record<OnCallBaseOk>();
      var echo = Container.Resolve<CallFactory>().Create<CallEcho>();
      echo.voice = "hello";
      string order = "";
      // The ok callback sees the answer's message and still zero OnCallBaseOk events, so the event
      // is published after the callback.
      echo.Call(c => order += "ok:" + ((CallEcho)c).message + ";" + oks.Count, c => order += "fail");
      Assert.True(Engine.StepUntil(() => order != "", 10));

      Assert.Equal("ok:echo from the server;0", order);
      Assert.Same(echo, ((OnCallBaseOk)Assert.Single(oks)).call);
      var sent = Server.Instance.Received.Last();
      Assert.Equal("echo", sent.Key);
      Assert.Equal("hello", sent.Value["voice"]);
    }

    [Fact]
    public void ASyncErrorRestartsTheGameAndDropsTheCallsStillWaiting()
    {
      Game.Boot();
      string answered = null;
      Container.Resolve<CallFactory>().Create<CallEcho>().Call(c => answered = "ok", c => answered = "fail");
      // The sync error comes right after the echo is sent, and the login that follows never calls
      // the echo back.
      Container.Resolve<Zaltanix.Kernel.IMessageBusGlobalSubscriber>().Notify<Zaltanix.Kernel.SyncErrorEvent>(new Zaltanix.Kernel.SyncErrorEvent(5));
      // Clearing the log lets the later Logged check see only the new login.
      Debug.lines.Clear();
      Engine.Steps(60);

      Assert.Null(answered);
      Assert.True(Game.Logged("Logged in as player1"));
      Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheServerClockPublishesEachSecondThatPasses()
    {
      Game.Boot();
      var clock = Container.Resolve<zaltanix.coreserver.controllers.ServerTimeController>();
      var seconds = Record<zaltanix.coreserver.controllers.ServerTimeController.SecondElapsedEvent>();
      int before = clock.GetServerTimestamp();
      // Skipping two seconds and stepping once publishes a single SecondElapsedEvent carrying the
      // current server timestamp.
      Time.Skip(2f);
      Engine.Step();
      var second = (zaltanix.coreserver.controllers.ServerTimeController.SecondElapsedEvent)Assert.Single(seconds);
      Assert.True(second.Time >= before + 2);
      Assert.Equal(clock.GetServerTimestamp(), second.Time);
    }

    [Fact]
    public void AnErrorAnswerOrNoServerReachesOnFailWithoutOnCallBaseOk()
    {
      WithData(() =>
      {
        Game.Boot();
        var oks = Record<OnCallBaseOk>();
        var factory = Container.Resolve<CallFactory>();
        int failed = 0;

        var echo = factory.Create<CallEcho>();
        echo.Call(c => { }, c => failed = c.errorCode);
        Engine.StepUntil(() => failed != 0, 10);
        // The answer's errorCode reaches onFail as the call's errorCode.
        Assert.Equal(3, failed);

        // Nothing answers at this address, so the call fails with NO_ANSWER.
        Container.Resolve<CoreServerSettings>().url = "http://127.0.0.1:1";
        failed = 0;
        factory.Create<CallEcho>().Call(c => { }, c => failed = c.errorCode);
        Engine.StepUntil(() => failed != 0, 10);
        Assert.Equal(CallBase.NO_ANSWER, failed);
        Assert.Empty(oks);
      }, "login", Shipped("login"), "echo", "{ \"errorCode\": 3 }");
    }
  }
}
