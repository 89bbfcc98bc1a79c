/*
 * Holds the user's serializable state for Newtonsoft JSON. Nick, Elo and each resource are
 * reactive properties that views can subscribe to, and the tutorial fields are left out of JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

using Zaltanix.Frameworks.MVC;
using Zenject;
using zaltanix.json;
using Newtonsoft.Json;



namespace zaltanix.corebase.user
{
	/// <summary>
	/// User model base class
	/// </summary>
	[System.Serializable]
	public class UserModel : IModel
	{
		#region Inyected

		[Inject]
		protected IJsonSystem _jsonSystem;

		#endregion

		/* USER SESSION */
		public bool isfirstSessionOfDay;
		[JsonIgnore]
		public bool isTutorialRunning;
		[JsonIgnore]
		public string currentTutorialId;
		public int first_session;

		/* USER MODEL */
		public string id_user = string.Empty;

		[JsonProperty]
		public ReactiveProperty<string> nick = new ReactiveProperty<string>(string.Empty);
		public string device = string.Empty;
		public string data = string.Empty;
		public string last_attack_recieved = string.Empty;
		public string shield_until = string.Empty;

		/// <summary>
		/// Replace makes Newtonsoft build a fresh dictionary and pass it to the setter rather than
		/// filling the one the getter returns.
		/// </summary>
		[JsonProperty( ObjectCreationHandling = ObjectCreationHandling.Replace )]
		public Dictionary<string, ReactiveProperty<int>> resources
		{
			get { return _resources; }
			set
			{
				// Merges rather than replaces. An existing key keeps its property instance and
				// only takes the new value, so its subscribers stay attached; a new key is added;
				// a key absent from the input is kept. For example, gold 10 merged with gold 15
				// and gems 3 sets gold to 15 and adds gems.
				foreach ( var pair in value )
				{
					if ( _resources.ContainsKey( pair.Key ) )
					{
						_resources[ pair.Key ].Value = pair.Value.Value;
					}
					else
					{
						_resources.Add( pair.Key, pair.Value );
					}
				}
			}
		}

		protected Dictionary<string, ReactiveProperty<int>> _resources = new Dictionary<string, ReactiveProperty<int>>();

		public ReactiveProperty<int> elo = new ReactiveProperty<int>();

		#region Getters and setters

		/// <summary>
		/// These setters discard what they are given, so only the snake_case fields hold the data.
		/// </summary>
		public string Id { get { return id_user; } set { } }
		public string LastAttackRecieved { get { return last_attack_recieved; } set { } }
		public string ShieldUntil { get { return shield_until; } set { } }

		#endregion
	}
}
