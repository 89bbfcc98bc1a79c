/*
 * Plain data holder pairing a progress entry's id with its current level.
 */
namespace Zaltanix.Core.Game.Base.Model.Progress
{
	public class ProgressDynamicModel
	{
		public string id;
		public int currentLevel;
	}
}
