/*
 * Drives the in-room gadget placement editor. Initialize snapshots the room's improvements grid,
 * optionally preselects a gadget, turns on the room's mouse-to-grid input and lays pooled sector
 * markers over the room. EditImprovementOnClick moves the selection from gadget to gadget by grid
 * cell. SaveChanges or CancelChanges ends the session, choosing its outcome from the base camp's
 * previous state id: saving creates the room being built or updates the layout, while cancelling
 * writes the snapshot back and removes a room being built. OnHideMenu releases the markers and
 * input; _roomBackup and _improvementView carry state between calls, so Initialize must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;

public class RoomImprovementsEditorController : MonoBehaviour
{
    [Inject]
    private RoomImprovementsController _roomImprovementsController;
    [Inject]
    private BaseCampController _baseCampController;
    [Inject]
    private RoomSystem _roomSystem;
    [Inject]
    private RoomController _roomController;
    [Inject]
    private RoomGadgetsSectorController _roomGadgetsSectorController;
    [Inject]
    private AudioSystem _audioSystem;
    [Inject]
    private OneShotFXSystem _fxSystem;

    private List<Transform> _gadgetsSectorGrid;
    /// <summary>
    /// Holds references to the same RoomImprovement instances as the room grid, so CancelChanges
    /// restores where gadgets sit, not other changes made to them.
    /// </summary>
    private RoomImprovement[,] _roomBackup;
    /// <summary>
    /// Set by preselection in Initialize or by EditImprovementOnClick; SaveChanges and
    /// CancelChanges deselect it but do not reset the field.
    /// </summary>
    private RoomImprovementView _improvementView;

    /// <summary>
    /// Returns the room's view, or null after logging when the room controller has none; in that
    /// case nothing past the view lookup is set up. targetGagdet is compared with gadget template
    /// ids.
    /// </summary>
    public RoomView Initialize(RoomModel roomToShow, string targetGagdet)
    {

        _gadgetsSectorGrid = new List<Transform>();
        _roomGadgetsSectorController.Initialize();

        RoomView view = _roomController.FindView(roomToShow);
        if (view == null)
        {
            Debug.Log("RoomView for target room doesn't exist!!");
            return null;
        }

        // Sized from the view model's grid and copied cell by cell; a 4x2 grid gives eight
        // entries, empty cells kept as null.
        _roomBackup = new RoomImprovement[view.Model.ImprovementsGrid.GetLength(0), view.Model.ImprovementsGrid.GetLength(1)];
        for (int x = 0; x < _roomBackup.GetLength(0); x++)
        {
            for (int y = 0; y < _roomBackup.GetLength(1); y++)
            {
                _roomBackup[x, y] = view.Model.ImprovementsGrid[x, y];
            }
        }

        // Preselected after the backup, which selecting (it lifts the gadget from the grid) would
        // miss. A null gadget id skips preselection; an id with no matching gadget leaves
        // _improvementView null.
        if (targetGagdet != null)
        {
            _improvementView = view.RoomImprovementViews.Find(x => x.Model.Template.id == targetGagdet);
            if (_improvementView != null)
            {
                _improvementView.Select();
            }
        }

        // OnHideMenu undoes both steps: it unsubscribes and deactivates the same mouse grid
        // object.
        view.mouseToGrid.SubscribeToEvents();
        view.mouseToGrid.gameObject.SetActive(true);

        // create sectors based on the dimensions of the target room
        for (int x = 0; x < roomToShow.Width; x++)
        {
            for (int y = 0; y < roomToShow.Height; y++)
            {
                // calculate position offset on the grid using the position of the mouse grid object as base
                Vector3 newPosition = Vector3.right * (roomToShow.X + x) * _roomController.SectorDimensions.x
                                      + Vector3.up * (roomToShow.Y + y) * _roomController.SectorDimensions.y;

                // Markers take the mouse grid object's depth, so only x and y come from the room's
                // cell position.
                newPosition.z = view.mouseToGrid.transform.position.z;
                // With SectorDimensions (2,2) and a room at X=3, Y=1, cell (0,0) starts at (6,2)
                // and shifts left to (5,2); its four markers then sit at (5,2), (6,2), (5,3) and
                // (6,3).
                newPosition.x -= _roomController.SectorDimensions.x * 0.5f;

                // create 4 sectors for each sector on the grid (using the RoomController's SectorDimension)
                CreateGagdetSectionOnGrid(view, newPosition);                                                                                   // first sector
                CreateGagdetSectionOnGrid(view, newPosition + Vector3.right * _roomController.SectorDimensions.x * .5f);                        // second sector
                CreateGagdetSectionOnGrid(view, newPosition + Vector3.up * _roomController.SectorDimensions.y * .5f);                           // third sector
                CreateGagdetSectionOnGrid(view, newPosition + Vector3.right * _roomController.SectorDimensions.x * .5f + Vector3.up * _roomController.SectorDimensions.y * .5f);    // fourth
            }
        }

        return view;
    }

    /// <summary>
    /// This method creates a "UGadgetsSectorView" on the grid of the target RoomView's MouseToGrid object.
    /// <see cref="_gadgetsSectorGrid"/> is the list that hold all instances of these views.
    /// </summary>
    /// <param name="view">Target RoomView</param>
    /// <param name="position">position on the UI</param>
    private void CreateGagdetSectionOnGrid(RoomView view, Vector3 position)
    {
        // Markers are reparented under the room view; OnHideMenu hands them back through
        // FreeAllViews.
        Transform gadgetSectionTransform = _roomGadgetsSectorController.pool.Provide().transform;
        gadgetSectionTransform.SetParent(view.transform);
        gadgetSectionTransform.position = position;
        _gadgetsSectorGrid.Add(gadgetSectionTransform);
    }

    /// <summary>
    /// Clears the marker list, detaches and hides the mouse grid, and frees all marker views; the
    /// improvements grid and the selection are left as they are.
    /// </summary>
    public void OnHideMenu(RoomView roomView)
    {
        _gadgetsSectorGrid.Clear();
        roomView.mouseToGrid.UnsubscribeToEvents();
        roomView.mouseToGrid.gameObject.SetActive(false);
        _roomGadgetsSectorController.FreeAllViews();
    }

    /// <summary>
    /// Commits the session; a previous state id other than the two handled ones only deselects the
    /// gadget.
    /// </summary>
    public void SaveChanges(RoomView roomView)
    {
        if (_improvementView != null)
        {
            _improvementView.Deselect();
        }

        switch (_baseCampController.View.statesController.PreviousStateId)
        {
            case "Building":
                // The effect plays at the room's centre: the world position of cell (X, Y) plus
                // half the room's size in cells, so a room three cells wide with cellWidth 1 adds
                // 1.5 to x.
                Vector3 roomPos = _baseCampController.View.mouseToGrid.ConvertToWorldPosition(roomView.Model.X, roomView.Model.Y);
                roomPos.x += _baseCampController.View.mouseToGrid.cellWidth * roomView.Model.Width * 0.5f;
                roomPos.y += _baseCampController.View.mouseToGrid.cellHeight * roomView.Model.Height * 0.5f;
                _fxSystem.Play("FX_BuildRoom", roomPos);
                _audioSystem.Play("UI-BuildRoom");
                // The new room is built from the edited model's template, position and main
                // improvement.
                _baseCampController.CreateRoom(_baseCampController.View.Model, roomView.Model.Template, roomView.Model.X, roomView.Model.Y, roomView.Model.MainImprovement);
                break;
            case "RoomInfo":
                _roomSystem.UpdateInternalLayout(roomView.Model.Id);
                break;
        }
    }

    /// <summary>
    /// Moves each backed-up gadget back to its cell in both its model and the room grid, then, when
    /// the room was being built, removes it and shows the underground tile over its footprint
    /// again.
    /// </summary>
    public void CancelChanges(RoomView roomView)
    {
        RoomModel model = roomView.Model;

        if (_improvementView != null)
        {
            _improvementView.Deselect();
        }

        for (int x = 0; x < _roomBackup.GetLength(0); x++)
        {
            for (int y = 0; y < _roomBackup.GetLength(1); y++)
            {
                if (_roomBackup[x, y] != null)
                {
                    // A gadget with no view is skipped and stays wherever it now lies in the grid.
                    RoomImprovementView ImprovementView = _roomImprovementsController.FindView(_roomBackup[x, y]);
                    if (ImprovementView != null)
                    {
                        int imprOldX = ImprovementView.Model.X;
                        int imprOldY = ImprovementView.Model.Y;

                        ImprovementView.Model.X = x;
                        ImprovementView.Model.Y = y;
                        ImprovementView.UpdateView(ImprovementView.Model);

                        ImprovementView.SetPivotPosition(new Vector2(x, y));

                        // The old cell is cleared only while it still holds this gadget, so a gadget
                        // already restored there is kept.
                        if (roomView.Model.ImprovementsGrid[imprOldX, imprOldY] == _roomBackup[x, y]) roomView.Model.ImprovementsGrid[imprOldX, imprOldY] = null;
                        roomView.Model.ImprovementsGrid[x, y] = _roomBackup[x, y];
                    }
                }
            }
        }

        switch (_baseCampController.View.statesController.PreviousStateId)
        {
            case "Building":
                _baseCampController.RemoveRoom(_baseCampController.View.Model, roomView.Model, true);
                _baseCampController.RefreshBaseProps(_baseCampController.View.Model);
                _baseCampController.ShowUndergroundTile(_baseCampController.View.Model, model.X, model.Y, model.Width, model.Height);
                break;
        }
    }

    /// <summary>
    /// position is a cell index, not a world point: bounds are checked on the floats, then
    /// truncated, so (2.7, 0.4) reads cell (2, 0). Empty cells and gadgets without a view leave the
    /// selection as it is.
    /// </summary>
    public void EditImprovementOnClick(RoomModel roomToShow, Vector2 position)
    {
        if (position.x >= roomToShow.ImprovementsGrid.GetLength(0) || position.x < 0 || position.y >= roomToShow.ImprovementsGrid.GetLength(1) || position.y < 0)
        {
            Debug.LogWarning("Invalid position for target room's ImprovementsGrid! " + position);
            return;
        }

        RoomImprovement improv = roomToShow.ImprovementsGrid[(int)position.x, (int)position.y];
        if (improv != null)
        {
            RoomImprovementView view = _roomImprovementsController.FindView(improv);
            if (view != null)
            {
                // The gadget already taken is let go first, or it would stay out of the room's grid.
                if (_improvementView != null && _improvementView.IsSelected) _improvementView.Deselect();
                view.Select();
                _improvementView = view;
            }
        }
    }
}
