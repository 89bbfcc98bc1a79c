using UnityEngine;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.BaseCamps;

namespace Zaltanix.Zombies.Views.Rooms.Sectors
{
    /// <summary>
    /// One cell of the base camp's grid: its highlight, and the underground tile that covers a cell
    /// below the ground while no room is dug there.
    /// </summary>
    public class SectorView : View<Sector>
    {
        public GameObject highlight;
        public GameObject undergroundTile;

        public int GlobalGridX { get; private set; }
        public int GlobalGridY { get; private set; }
        public bool IsHighlighted { get; private set; }

        protected override void Show(Sector model)
        {
            GlobalGridX = model.X;
            GlobalGridY = model.Y;
            gameObject.name = model.Id;
            Highlight(false);
        }

        public void Highlight(bool toggle)
        {
            IsHighlighted = toggle;
            if (highlight != null)
            {
                highlight.SetActive(toggle);
            }
        }

        public void ToggleUndergroundTile(bool toggle)
        {
            if (undergroundTile != null)
            {
                undergroundTile.SetActive(toggle);
            }
        }

        public override void Clean()
        {
            Highlight(false);
            ToggleUndergroundTile(false);
            base.Clean();
        }
    }
}
