using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.Progress
{
	/// <summary>
	/// A progress of the player (an arena's, the tutorial's, a resource collected) over its saved
	/// state.
	/// </summary>
	public class Progress : IModel
	{
		public Progress(ProgressDynamicModel data)
		{
			this.Data = data;
		}

		public string Id
		{
			get { return Data.id; }
			set { Data.id = value; }
		}

		public ProgressDynamicModel Data { get; private set; }

		public int Level
		{
			get { return Data.currentLevel; }
		}
	}
}
