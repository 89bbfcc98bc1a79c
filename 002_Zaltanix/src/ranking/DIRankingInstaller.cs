/*
 * Binds the RankingSettings asset assigned in the inspector as the instance that ranking classes
 * get injected.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.ranking
{
    public class DIRankingInstaller : MonoInstaller
    {
        public RankingSettings          rankingSettings;
        public override void InstallBindings()
        {
            Container.Bind<RankingSettings>().FromInstance(rankingSettings);
        }
    }
}
