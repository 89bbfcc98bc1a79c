namespace Zaltanix.Zombies.Model.BaseCamps
{
    /// <summary>
    /// A base camp's saved state: its id and the id of its template.
    /// </summary>
    public class BaseCampDynamicModel
    {
        public string id;
        public string templateId;
    }
}
