/*
 * Places a new room improvement. Initialize copies the room's improvement grid as a backup, shows
 * the new improvement at a free grid position and registers it in the room model. It then lays
 * pooled sector markers over the room and selects the new piece. EditImprovementOnClick selects an
 * existing improvement under a grid position and lets go of the one tapped before. SaveChanges
 * asks the room system to create the piece and falls back to CancelChanges when that fails.
 * CancelChanges moves each backed-up improvement to its backed-up cell and drops the new one, and
 * OnHideMenu removes the markers and the grid input; these three read fields Initialize sets, so a
 * successful Initialize must come first.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zaltanix.Game;
using UnityEngine;
using Zenject;
using System;

public class RoomImprovementsBuildController : MonoBehaviour
{
    [Inject]
    private RoomImprovementsController      _roomImprovementsController;

    [Inject]
    private BaseCampController              _baseCampController;

    [Inject]
    private RoomSystem                      _roomSystem;

    [Inject]
    private RoomController                  _roomController;

    [Inject]
    private RoomGadgetsSectorController     _roomGadgetsSectorController;

    [Inject]
    private GameStaticModel                 _gameStaticModel;

    /// <summary>
    /// Transforms of the marker objects Initialize spawns; OnHideMenu empties the list when the
    /// pool takes the objects back.
    /// </summary>
    private List<Transform>                         _gadgetsSectorGrid  = null;

    /// <summary>
    /// Cell-by-cell copy of the grid references taken before the new improvement is placed;
    /// CancelChanges restores cells from it.
    /// </summary>
    private RoomImprovement[,]                      _roomBackup         = null;
    /// <summary>
    /// First holds the result of the duplicate search in Initialize, then the view of the
    /// improvement being placed.
    /// </summary>
    private RoomImprovementView                     _targetImprovement  = null;
    /// <summary>
    /// The existing improvement last selected by EditImprovementOnClick; every method that lets go
    /// of a selection checks it.
    /// </summary>
    private RoomImprovementView                     _improvementView    = null;
    /// <summary>
    /// Picks CreateImprovementInstantly over CreateImprovement in SaveChanges.
    /// </summary>
    private bool                                    _shouldBuildInstantly = false;


    /// <summary>
    /// Returns the room's view with the new improvement placed and selected. It returns null when
    /// the room has no view, when improvementId is null, or when the room already shows an
    /// improvement with that template id. The marker list and the sector controller are set up
    /// before those checks, so that setup runs even on a null return.
    /// </summary>
    public RoomView Initialize(RoomModel roomToShow, string improvementId, bool shouldBuildInstantly)
    {
        _gadgetsSectorGrid      = new List<Transform>();
        _roomGadgetsSectorController.Initialize();

        _shouldBuildInstantly   = shouldBuildInstantly;

        RoomView roomView = _roomController.FindView(roomToShow);

        if (roomView == null)
        {
            Debug.Log("RoomView for target room doesn't exist!!");
            return null;
        }

        if (improvementId == null)
        {
            Debug.LogError("TargetRoomModel is null!");
            return null;
        }

        // Find returns the first view whose template id equals improvementId, and any match means
        // the room already holds this kind of improvement.
        _targetImprovement = roomView.RoomImprovementViews.Find(x => x.Model.Template.id == improvementId);

        if (_targetImprovement != null)
        {
            Debug.Log("The selected improvement already exists in this room! Name: " + improvementId);
            return null;
        }

        // Only references are copied, so the backup shares improvement objects with the room model
        // but keeps its own record of which one sat in which cell.
        _roomBackup = new RoomImprovement[roomView.Model.ImprovementsGrid.GetLength(0), roomView.Model.ImprovementsGrid.GetLength(1)];

        for (int i = 0; i < _roomBackup.GetLength(0); i++)
        {
            for (int j = 0; j < _roomBackup.GetLength(1); j++)
            {
                _roomBackup[i, j] = roomView.Model.ImprovementsGrid[i, j];
            }
        }


        // The static model comes from the template id. The dynamic model carries only the room id;
        // position and index are set on the view's model below.
        RoomImprovementStaticModel improvStaticModel    = _gameStaticModel.GetRoomImprovement(improvementId);

        RoomImprovementDynamicModel improvDynamicModel  = new RoomImprovementDynamicModel()
        {
            roomId  = roomToShow.Id
        };

        _targetImprovement = roomView.ShowImprovement(improvStaticModel, improvDynamicModel);

        // Find a free grid position for new improvement.
        Vector2 availablePosition = roomView.GetAvailableImprovementPositionInGrid(_targetImprovement.Model.Position);

        // Save available position in room model.
        _targetImprovement.Model.X = ((int)availablePosition.x);
        // The casts truncate, so a free position of (2.0, 1.0) becomes cell (2, 1) and any
        // fractional part is dropped.
        _targetImprovement.Model.Y = ((int)availablePosition.y);
        // Gives the improvement's slot index in the room model, or -1, which is logged as invalid.
        // Placement goes on either way and Index keeps -1, which CancelChanges checks before
        // clearing a slot.
        int availableIndex = roomView.Model.RegisterAvailableImprovement(_targetImprovement.Model);

        if (availableIndex == -1)
        {
            Debug.LogError("Invalid index for improvement! It won't be registered into room model.");
        }
        _targetImprovement.Model.Index = availableIndex;

        // Placed only after X, Y and Index are set, so the model goes in with its final cell.
        roomView.Model.PlaceImprovement(_targetImprovement.Model);

        // The view is redrawn from the model, then its pivot is moved to the same cell, so the
        // visuals match the stored X and Y.
        _targetImprovement.UpdateView(_targetImprovement.Model);

        _targetImprovement.SetPivotPosition(availablePosition);

        // Subscribe roomView's mouseToGrid to its events.
        roomView.mouseToGrid.SubscribeToEvents();
        roomView.mouseToGrid.gameObject.SetActive(true);

        // Spawn improvement build controls.
        for (int x = 0; x < roomToShow.Width; x++)
        {
            for (int y = 0; y < roomToShow.Height; y++)
            {
                // Each room sector gets four markers in a 2 by 2 pattern at half-sector steps,
                // starting half a sector left of the sector corner. With SectorDimensions (4, 3)
                // and a room at X 2, Y 1, sector (0, 0) starts at (8, 3) and shifts to (6, 3). Its
                // markers go at (6, 3), (8, 3), (6, 4.5) and (8, 4.5), so a room 2 wide and 1 high
                // gets eight markers.
                Vector3 origin  = Vector3.right * (roomToShow.X + x) * _roomController.SectorDimensions.x + Vector3.up * (roomToShow.Y + y) * _roomController.SectorDimensions.y;
                // Depth is copied from the mouse-to-grid object so the markers sit on its plane.
                origin.z        = roomView.mouseToGrid.transform.position.z;

                origin.x        -= _roomController.SectorDimensions.x * 0.5f;

                CreateGagdetSection(roomView, origin);
                CreateGagdetSection(roomView, origin + Vector3.right * _roomController.SectorDimensions.x * 0.5f);
                CreateGagdetSection(roomView, origin + Vector3.up * _roomController.SectorDimensions.y * 0.5f);
                CreateGagdetSection(roomView, origin + Vector3.right * _roomController.SectorDimensions.x * 0.5f + Vector3.up * _roomController.SectorDimensions.y * 0.5f);
            }
        }

        // Selection comes last, once the improvement sits at its final cell; SaveChanges deselects
        // it again before creating it.
        _targetImprovement.Select();

        return roomView;
    }

    /// <summary>
    /// Takes an object from the sector pool and parents it under the room view. Its world position
    /// is set after parenting, so it lands exactly on position, and the transform is then recorded
    /// in the marker list.
    /// </summary>
    private void CreateGagdetSection(RoomView view, Vector3 position)
    {
        Transform gadgetsSectorTransform = _roomGadgetsSectorController.pool.Provide().transform;
            gadgetsSectorTransform.SetParent(view.transform);
            gadgetsSectorTransform.position = position;
            _gadgetsSectorGrid.Add(gadgetsSectorTransform);
    }


    /// <summary>
    /// Undoes what Initialize set up for placement: it forgets the marker transforms, unsubscribes
    /// and hides the mouse-to-grid input, and frees every pooled sector object.
    /// </summary>
    public void OnHideMenu(RoomView roomView)
    {
        _gadgetsSectorGrid.Clear();
        roomView.mouseToGrid.UnsubscribeToEvents();
        roomView.mouseToGrid.gameObject.SetActive(false);
        _roomGadgetsSectorController.FreeAllViews();
    }

    /// <summary>
    /// Sends the placement saved in the model to the room system; it uses the state from the last
    /// Initialize. A gadget the player cannot pay is cancelled.
    /// </summary>
    public void SaveChanges(RoomView roomView)
    {
        // Let go first, as the editor does: selecting lifted the new gadget from the room's grid,
        // and a gadget tapped meanwhile.
        _targetImprovement.Deselect();
        if (_improvementView != null && _improvementView.IsSelected) _improvementView.Deselect();

        // Both calls get the same room id, template id, data index, cell and orientation from the
        // model Initialize set up; created is false when the room system declines.
        bool created;
        if (_shouldBuildInstantly)
        {
            created = _roomSystem.CreateImprovementInstantly(roomView.Model.Id, _targetImprovement.Model.Template.id,
                                                    _targetImprovement.Model.Data.index, _targetImprovement.Model.X,
                                                    _targetImprovement.Model.Y, _targetImprovement.Model.Orientation);
        }
        else
        {
            created = _roomSystem.CreateImprovement(roomView.Model.Id, _targetImprovement.Model.Template.id,
                                                    _targetImprovement.Model.Data.index, _targetImprovement.Model.X,
                                                    _targetImprovement.Model.Y, _targetImprovement.Model.Orientation);
        }

        if (!created)
        {
            CancelChanges(roomView);
        }
    }

    /// <summary>
    /// Puts the room back as the backup recorded it and removes the new improvement. For each
    /// non-null backup cell whose improvement still has a view, the model is moved to that cell,
    /// the view is redrawn there and the grid cell is written back.
    /// </summary>
    public void CancelChanges(RoomView roomView)
    {
        if (_improvementView != null && _improvementView.IsSelected) _improvementView.Deselect();
        for (int i = 0; i < _roomBackup.GetLength(0); i++)
        {
            for (int j = 0; j < _roomBackup.GetLength(1); j++)
            {
                if (_roomBackup[i, j] != null)
                {
                    RoomImprovementView improvView = _roomImprovementsController.FindView(_roomBackup[i, j]);

                    if (improvView != null)
                    {
                        // The current cell is kept before X and Y are overwritten, so its old grid
                        // entry can be cleared below.
                        int originX = improvView.Model.X;
                        int originY = improvView.Model.Y;

                        improvView.Model.X = i;
                        improvView.Model.Y = j;

                        improvView.UpdateView(improvView.Model);
                        improvView.SetPivotPosition(new Vector2(i, j));

                        // The old cell is emptied only while it still holds this same improvement,
                        // so a cell that another improvement now holds stays as it is. For
                        // example, a piece backed up at (1, 2) and moved to (3, 0) is cleared from
                        // (3, 0), then written back at (1, 2).
                        if (roomView.Model.ImprovementsGrid[originX, originY] == _roomBackup[i, j]) roomView.Model.ImprovementsGrid[originX, originY] = null;
                        roomView.Model.ImprovementsGrid[i, j] = _roomBackup[i, j];
                    }
                }
            }
        }

        // The new gadget is dropped: out of its slot and the grid, and the room shows again only
        // what it holds.
        if (_targetImprovement.Model.Index >= 0)
        {
            // Index is -1 when registration failed in Initialize, and the guard keeps that value
            // from indexing the array.
            roomView.Model.Improvements[_targetImprovement.Model.Index] = null;
        }
        roomView.Model.RemoveImprovement(_targetImprovement.Model);
        roomView.RefreshImprovements();
    }

    /// <summary>
    /// Selects the existing improvement at a grid position. The bounds test runs on the floats
    /// before the cast, so on a grid 3 wide an x of -0.5 or 3.0 is rejected, while 2.7 passes and
    /// truncates to column 2. An empty cell, or an improvement with no view, leaves the current
    /// selection as it is.
    /// </summary>
    public void EditImprovementOnClick(RoomModel roomToShow, Vector2 position)
    {
        if (position.x >= roomToShow.ImprovementsGrid.GetLength(0) || position.x < 0
            || position.y >= roomToShow.ImprovementsGrid.GetLength(1) || position.y < 0)
        {
            Debug.LogWarning("Invalid position for target room's ImprovementsGrid! " + position);
            return;
        }

        RoomImprovement improvement = roomToShow.ImprovementsGrid[(int)position.x, (int)position.y];

        if (improvement != null)
        {
            RoomImprovementView improvView = _roomImprovementsController.FindView(improvement);

            if (improvView != null)
            {
                // The gadget tapped before is let go first, or it would stay out of the room's grid.
                if (_improvementView != null && _improvementView.IsSelected) _improvementView.Deselect();
                improvView.Select();
                // Remembered so the next tap, SaveChanges and CancelChanges can deselect it.
                _improvementView = improvView;
            }
        }
    }
}
