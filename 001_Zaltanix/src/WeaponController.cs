/*
 * Fetches a pooled weapon view under the key weapon_id + "_" + weapon_type and parents it to the
 * pivot at zero local position and rotation; when no view is found it logs an error and returns
 * null.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;
using UnityEngine;

public class WeaponController : PooledByTypeController
{
	public WeaponView Show(Weapon model, Transform pivot)
	{
		WeaponView ret = base.Show(model.Template.weapon_id + "_" + model.Template.weapon_type, model) as WeaponView;
		if (ret != null)
		{
			ret.GameObject.transform.SetParent(pivot);
			ret.GameObject.transform.localPosition = Vector3.zero;
			ret.GameObject.transform.localEulerAngles = Vector3.zero;
			return ret;
		}
		else
		{
			Debug.LogError ("View type " + model.Template.weapon_id + "_" + model.Template.weapon_type + " is wasn't found!");
			return null;
		}
	}
}
