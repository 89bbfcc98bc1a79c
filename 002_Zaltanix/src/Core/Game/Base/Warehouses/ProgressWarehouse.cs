using Zenject;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Progress;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    /// <summary>
    /// The player's progresses by id, built from the player's state on each login.
    /// </summary>
    public class ProgressWarehouse : LoginWarehouse<Progress>
    {
        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;

        protected override void Fill()
        {
            foreach (string id in _gameDynamicModel.Progress)
            {
                Register(id, new Progress(_gameDynamicModel.GetProgressByTemplateId(id)));
            }
        }

        protected override bool ResolveReferences(Progress model)
        {
            return model.Data != null;
        }
    }
}
