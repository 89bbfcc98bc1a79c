namespace zaltanix.resources
{
    /// <summary>
    /// A resource of the catalog; one of them is the premium currency.
    /// </summary>
    public class ResourceStaticModel
    {
        public string id;
        public bool premium;
    }
}
