/*
 * Makes the QuestController assigned in the inspector injectable as one shared instance.
 */
using Zaltanix.Zombies.Controllers.Quests;
using Zenject;

public class DIQuestControllersInstaller : MonoInstaller
{
    public QuestController questController;
    
    public override void InstallBindings()
    {
        Container.Bind<QuestController>().FromInstance(questController).AsSingle();
    }
}
