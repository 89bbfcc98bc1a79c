using UnityEngine;

namespace Zaltanix.Tests
{
	/// <summary>
	/// An in-game test: once its scene is injected, it prepares its data, runs and cleans up.
	/// </summary>
	public abstract class Test : MonoBehaviour
	{
		protected abstract void SetupData();

		protected abstract void DoTest();

		protected abstract void CleanData();

		private void Start()
		{
			SetupData();
			DoTest();
			CleanData();
		}
	}
}
