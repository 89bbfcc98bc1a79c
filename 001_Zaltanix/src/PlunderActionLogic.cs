/*
 * Runs a timed plunder of a room by an AI character. StartPlunder flags the room and shows a
 * pooled progress widget, and Update accumulates time and updates that widget. Reaching the
 * controller's PlunderDuration marks the room plundered, plays an effect at its centre, and
 * notifies the gameplay menu and the battle result before stopping. Any attack or movement by the
 * character aborts the plunder through StopPlunder, which clears the room flag and hides the
 * widget.
 */
using zaltanix.ui;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Behaviours.Particles;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Controllers.Battle;

public class PlunderActionLogic : MonoBehaviour
{
    public MovementController movementController;
    public AIEntityController AiController;

    public float CurrentPlunderLapse { get; private set; }
    public bool IsPlundering { get; private set; }
    public RoomModel RoomToPlunder { get; private set; }

    [Inject(Id = "ui_widgets")]
    private PoolByType _uiWidgets;

    [Inject]
    private RoomController _roomController;

    [Inject]
    private BaseCampController _baseCampController;

    [Inject(Id = "battle_fx")]
    protected PoolByType _battleFx;

    [Inject]
    protected MenuProvider _menuProvider;

    [Inject]
    private BattleController _battleController;

    [Inject]
    private CharactersController _characterController;

    private PlunderWidget _plunderWidget;

    /// <summary>
    /// Resets to a non-plundering state. StopPlunder tolerates a null room and a null widget.
    /// </summary>
    public void Initialize()
    {
        StopPlunder();
    }

    /// <summary>
    /// room must be non-null, because its flag is set directly.
    /// </summary>
    public void StartPlunder(RoomModel room)
    {
        IsPlundering = true;
        CurrentPlunderLapse = 0;
        RoomToPlunder = room;
        RoomToPlunder.isBeingPlundered = true;
        ShowPlunderWidget();
    }

    public void StopPlunder()
    {
        IsPlundering = false;
        if (RoomToPlunder != null)
        {
            RoomToPlunder.isBeingPlundered = false;
            RoomToPlunder = null;
        }

        if (_plunderWidget != null)
        {
            _plunderWidget.Hide();
            _plunderWidget = null;
        }
    }

    /// <summary>
    /// StopPlunder runs last because it nulls RoomToPlunder and _plunderWidget, which the earlier
    /// steps use.
    /// </summary>
    private void DoPlunder()
    {
        RoomToPlunder.hasBeenPlundered = true;
        _plunderWidget.ShowPlunderWidgetFinishFx();
        var room = _roomController.FindView(RoomToPlunder);
        room.Deselect();

        ShowWarehouseFX(room);

        _menuProvider.GetMenuNow<GameplayMenu>("UI_GameplayMenu").OnWarehousePlundered(room);

        _battleController.UpdateBattleResult();

        StopPlunder();
    }

    private void ShowWarehouseFX(RoomView roomView)
    {
        var roomX = roomView.Model.X;
        var roomY = roomView.Model.Y;

        var position = _baseCampController.View.mouseToGrid.ConvertToWorldPosition(roomX, roomY);

        // Offsets from the room's grid origin to its centre. For example, Width 3 with cellWidth 1
        // adds 1.5.
        position.x += roomView.Model.Width / 2.0f * _baseCampController.View.mouseToGrid.cellWidth;
        position.y += roomView.Model.Height / 2.0f * _baseCampController.View.mouseToGrid.cellHeight;
        position.z = -2.7f;

        var pool = _battleFx.FindPool("GetWarehouse");
        var fxView = pool.Provide().GetComponent<OneShotParticle>();
        fxView.transform.SetParent(transform.parent);
        fxView.transform.localScale = Vector3.one;
        fxView.transform.position = position;
        fxView.pool = pool;

        fxView.Play();
    }

    public void ShowPlunderWidget()
    {
        var pool = _uiWidgets.FindPool("PlunderWidget");
        _plunderWidget = pool.Provide().GetComponent<PlunderWidget>();

        // Places the widget at the grid corner beyond the room's far edges, (X+Width, Y+Height).
        var room = _roomController.FindView(RoomToPlunder);
        var x = room.Model.X + room.Model.Width;
        var y = room.Model.Y + room.Model.Height;
        var location = _baseCampController.View.mouseToGrid.ConvertToWorldPosition(x, y);

        _plunderWidget.SetPool(pool);
        _plunderWidget.Show(location);
    }

    private void Update()
    {
        if (!IsPlundering)
        {
            return;
        }

        // Moving or attacking interrupts the plunder, and progress is not kept, so a restart
        // begins at 0.
        if (AiController.IsAttacking || movementController.IsOnMovement)
        {
            StopPlunder();
            return;
        }

        CurrentPlunderLapse += Time.deltaTime;
        // One second into a 4 s PlunderDuration shows 0.25. Clamp01 keeps the bar within 0..1.
        _plunderWidget.SetProgress(Mathf.Clamp01(CurrentPlunderLapse / _characterController.PlunderDuration));
        if (CurrentPlunderLapse >= _characterController.PlunderDuration)
        {
            DoPlunder();
        }
    }
}
