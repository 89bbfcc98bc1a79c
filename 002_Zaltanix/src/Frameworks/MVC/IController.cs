namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A controller that shows views for models and frees them again.
    /// </summary>
    public interface IController
    {
        void Initialize();

        IUpdatableView Show(IModel model);

        bool FreeView(IUpdatableView view);

        bool FreeView(IModel model);
    }
}
