/*
 * Unity component whose Start and Update hooks are both empty, so it does nothing.
 */
using UnityEngine;

public class CharacterEvolveTest : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
