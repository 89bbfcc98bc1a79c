/*
 * Exposes a serialized list of hand pivot objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieWeaponPivotsHelper : MonoBehaviour
{
    public List<GameObject> HandPivotsList;
}
