using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.Host;
using zaltanix.kernel;

namespace ZaltanixTests
{
  public class KernelTests
  {
    [Fact]
    public void BootRunsTheBootTasksAndEntersTheMainScene()
    {
      var kernel = Game.Boot();
      Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
      Assert.Equal(1, kernel.currentScene.id);
      Assert.False(kernel.changingMainScene);
    }
  }
}
