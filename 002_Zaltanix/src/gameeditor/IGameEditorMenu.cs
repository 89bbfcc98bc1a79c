namespace zaltanix.gameeditor
{
    /// <summary>
    /// A page of the debug overlay; GameEditor keeps them by name and draws the current one.
    /// </summary>
    public interface IGameEditorMenu
    {
        string name { get; }

        bool showInMenuBar { get; }

        void Enable();

        void Disable();

        void DrawEditor();

        void DrawGizmos();
    }
}
