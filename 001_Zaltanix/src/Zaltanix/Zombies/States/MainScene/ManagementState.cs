using Zaltanix.Zombies.Utils.Behaviours.States;

namespace Zaltanix.Zombies.States.MainScene
{
	/// <summary>
	/// The base camp at rest ("Management"): the state the scene goes back to after building or
	/// editing; leaving BuildingState for it cancels the placement.
	/// </summary>
	public class ManagementState : State
	{
	}
}
