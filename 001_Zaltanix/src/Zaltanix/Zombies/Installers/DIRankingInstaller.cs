/*
 * Registers the ranking settings from the inspector and one RankingController built at install
 * time, which FromResolve also hands out for IRankingController requests.
 */
using Zaltanix.Zombies.Controllers.Ranking;
using zaltanix.ranking;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class DIRankingInstaller : MonoInstaller
    {
        public RankingSettings rankingSettings;
        public override void InstallBindings()
        {
            Container.Bind<RankingSettings>().FromInstance(rankingSettings);

            Container.Bind<IRankingController>().To<RankingController>().FromResolve();
            Container.Bind<RankingController>().AsSingle().NonLazy();
        }
    }
}
