using Zenject;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.Statistics;

namespace Zaltanix.Core.Game.Base.Installers
{
    /// <summary>
    /// Binds the quests and quest groups warehouses, the factories that build their models, and the
    /// progresses and statistics the quest goals read.
    /// </summary>
    public class DIQuestsInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IWarehouse<Quest>>().To<QuestsWarehouse>().AsSingle();
            Container.Bind<IWarehouse<QuestGroup>>().To<QuestGroupsWarehouse>().AsSingle();
            Container.BindFactory<QuestStaticModel, QuestDynamicModel, Quest, Quest.Factory>();
            Container.BindFactory<QuestGroupStaticModel, QuestGroupDynamicModel, QuestGroup, QuestGroup.Factory>();
            Container.Bind<IWarehouse<Progress>>().To<ProgressWarehouse>().AsSingle();
            Container.Bind<StatisticsSystem>().AsSingle();
        }
    }
}
