using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;
using UnityEngine;

/// <summary>
/// The model of a weapon, pooled by WeaponController and seated on a unit's weapon pivot. Its
/// projectiles leave from ProjectilePivot (the barrel's end; the weapon itself when none is set),
/// where each shot flashes the muzzle.
/// </summary>
public class WeaponView : View<Weapon>
{
	[SerializeField]
	private Transform _projectilePivot;

	public ParticleSystem MuzzleFlash;

	public Transform ProjectilePivot
	{
		get { return _projectilePivot != null ? _projectilePivot : transform; }
	}

	protected override void Show(Weapon model)
	{
	}

	/// <summary>
	/// Plays the muzzle flash at the shot's origin, facing where the origin faces.
	/// </summary>
	public void Shoot(Transform source)
	{
		if (MuzzleFlash == null)
		{
			return;
		}
		MuzzleFlash.transform.position = source.position;
		MuzzleFlash.transform.rotation = source.rotation;
		MuzzleFlash.Play();
	}
}
