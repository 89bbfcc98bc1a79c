/*
 * Player model wrapping saved data; when Zenject builds it through the empty constructor, Data
 * stays null until Init is called.
 */
using Zenject;
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using zaltanix.core.model.character;
using Zaltanix.Zombies.Model.Characters;

namespace zaltanix.corebase
{
	public class Player
	{
		public PlayerDynamicModel Data {get; private set;}
		public List<Character> OwnedCharacters { get; private set; }

		/// <summary>
		/// Marks this empty constructor as the one Zenject uses.
		/// </summary>
		[Inject]
		public Player() {}

		public Player(PlayerDynamicModel data)
		{
			Init (data);
		}
		
		public virtual void Init(PlayerDynamicModel data)
		{
			Data = data;
		}
	}
}
