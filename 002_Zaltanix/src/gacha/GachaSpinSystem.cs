using Zenject;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.gachas;

namespace zaltanix.gacha
{
    /// <summary>
    /// Spins the gacha offers of the catalog. An unknown or inactive offer fails at once; otherwise
    /// the server spins it and, on success, the price is paid and the resource prizes credited.
    /// </summary>
    public class GachaSpinSystem
    {
        public delegate void OnSpinSuccess(GachaPrizesModel[] prizes);

        public delegate void OnSpinError(int errorCode);

        [Inject] private DiContainer _container;
        [Inject] private Zaltanix.Game.GameStaticModel _staticModel;
        [Inject] private UserController _userController;

        public void LaunchSpin(string spinId, OnSpinSuccess onSuccess, OnSpinError onError)
        {
            var spin = _staticModel.GetGachaSpin(spinId);
            if (spin == null)
            {
                onError(ErrorCodes.SpinNotFound);
                return;
            }
            if (!spin.active)
            {
                onError(ErrorCodes.SpinNotActive);
                return;
            }

            var call = _container.Instantiate<CallGachaSpin>();
            call.SpinId = spinId;
            call.Call(ok =>
            {
                var prizes = call.prizes ?? new GachaPrizesModel[0];
                _userController.SpendResource(spin.resource, spin.amount);
                foreach (var prize in prizes)
                {
                    if (prize.type == GachaPrizesModel.RESOURCE)
                        _userController.AddResourceAmount(prize.id, prize.amount);
                }
                onSuccess(prizes);
            }, fail => onError(fail.errorCode));
        }
    }
}
