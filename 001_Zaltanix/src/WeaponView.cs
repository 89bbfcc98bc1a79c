using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;

/// <summary>
/// The model of a weapon, pooled by WeaponController and seated on a unit's weapon pivot.
/// </summary>
public class WeaponView : View<Weapon>
{
	protected override void Show(Weapon model)
	{
	}
}
