/*
 * Plain data holder with public fields only and no logic, set and read by other code, including a
 * start and end DateTime pair.
 */
using System;

namespace zaltanix.corebase
{
    public class GachaSpinStaticModel
    {
        public string id;
        public bool active;
        public bool show_timer;
        public string store_location;
        public bool store_highlighted;
        public DateTime start_date;
        public DateTime end_date;
        public int free_every_minutes;
        public string gacha;
        public string resource;
        public int amount;
    }
}
