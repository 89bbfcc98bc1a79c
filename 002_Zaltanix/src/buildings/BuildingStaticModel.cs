namespace zaltanix.buildings
{
    /// <summary>
    /// A building template of the catalog.
    /// </summary>
    public class BuildingStaticModel
    {
        public string id;
    }
}
