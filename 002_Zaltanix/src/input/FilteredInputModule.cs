using UnityEngine.EventSystems;

namespace zaltanix.input
{
    /// <summary>
    /// The input module of the UI's EventSystem. While its filter is on (a guided step that
    /// allows only its own input), popups ignore backdrop clicks and the back button.
    /// </summary>
    public class FilteredInputModule : BaseInputModule
    {
        public bool isFilterEnabled { get; set; }
    }
}
