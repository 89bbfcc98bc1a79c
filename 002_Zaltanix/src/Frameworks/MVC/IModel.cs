namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A model a view can show; views and pools find it by Id.
    /// </summary>
    public interface IModel
    {
        string Id { get; set; }
    }
}
