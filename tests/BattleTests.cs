using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.taskmanager;
using Zaltanix.Zombies.Tasks;

namespace ZaltanixTests
{
  public class BattleTests
  {
    /// <summary>The behaviour-manager task keeps the named manager through scene loads, and completes
    /// its list when there is none.</summary>
    [Fact]
    public void TheBehaviourManagerTaskKeepsTheManagerAcrossScenes()
    {
      Game.Boot();
      var manager = new GameObject("Behavior Manager");
      var tasks = new GameObject("Tasks").AddComponent<TaskManager>();
      Zaltanix.Host.Scenes.Child(tasks.transform, "Keep").AddComponent<TaskGetBehaviorManager>().BehaviorManagerName = "Behavior Manager";
      Zaltanix.Host.Scenes.Child(tasks.transform, "Absent").AddComponent<TaskGetBehaviorManager>().BehaviorManagerName = "No Manager";
      tasks.StartTasks();
      Assert.True(Engine.StepUntil(() => tasks.bootCompleted));

      SceneManager.LoadScene(Zaltanix.Host.Scenes.Main);
      Engine.Steps(5);
      Assert.True(manager != null);
      Assert.Same(manager, GameObject.Find("Behavior Manager"));
      Assert.True(tasks == null);
    }
  }
}
