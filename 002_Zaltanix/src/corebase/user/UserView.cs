using UnityEngine;
using Zaltanix.Frameworks.MVC;

namespace zaltanix.corebase.user
{
	/// <summary>
	/// User view base class
	/// </summary>
	public class UserView : View<UserModel>
	{
		/// <summary>
		/// Intentionally empty; user data has no visual output here.
		/// </summary>
		protected override void Show(UserModel model)
		{
			
		}
	}
}
