using Newtonsoft.Json;
using zaltanix.coreserver.calls;
using zaltanix.gacha;

namespace zaltanix.coreserver.calls.gachas
{
    /// <summary>
    /// Spins a gacha offer; the server answers the prizes won.
    /// </summary>
    public class CallGachaSpin : CallBase
    {
        public GachaPrizesModel[] prizes;

        [JsonIgnore]
        public string SpinId
        {
            set { AddParameter("SpinId", value); }
        }

        public CallGachaSpin()
        {
            command = "/GachaService/Spin";
        }
    }
}
