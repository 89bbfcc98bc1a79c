namespace zaltanix.resources
{
    /// <summary>
    /// A resource of the catalog; one of them is the premium currency. "time" is a pseudo-resource
    /// counted in seconds, so that waiting can be priced too.
    /// </summary>
    public class ResourceStaticModel
    {
        public string id;
        public bool premium;

        /// <summary>
        /// How many units one premium unit buys.
        /// </summary>
        public int units_per_premium = 1;
    }
}
