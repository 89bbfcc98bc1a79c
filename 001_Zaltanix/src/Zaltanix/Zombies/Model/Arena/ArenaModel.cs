/*
 * Builds an arena from its static template by copying the display and progress settings, then
 * turning each prize string into an ArenaReward keyed by the arena's Id.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Model.Arena
{
    public class Arena : Core.Game.Arenas.Arena
    {
        public IList<ArenaReward> Rewards { get; private set; }
        public string Pin { get; private set; }
        public string FeaturedImage { get; private set; }
        public bool IsTutorial { get; private set; }
        public int MaxProgress { get; private set; }

        public Arena(ArenaStaticModel template) : base(template)
        {
            Rewards = new List<ArenaReward>();
            Pin = template.pin;
            FeaturedImage = template.featured_image;
            IsTutorial = template.is_tutorial;
            MaxProgress = template.max_progress;

            // A null prize array leaves Rewards empty instead of throwing.
            if (template.prizes != null)
            {
                for (var i = 0; i < template.prizes.Length; i++)
                {
                    // Each reward Id joins the inherited Id with the prize's index, so it is
                    // unique within the arena. For example, Id "A1" with two prizes gives
                    // "A1_REWARD_0" and "A1_REWARD_1".
                    var prize = new ArenaReward(Id + "_REWARD_" + i, template.prizes[i]);
                    Rewards.Add(prize);
                }
            }
        }
    }

    public class ArenaReward : IModel
    {
        public string Id { get; set; }
        public string RewardId { get; set; }
        public ArenaReward(string id, string rewardId)
        {
            Id = id;
            RewardId = rewardId;
        }
    }
}
