/*
 * Turns every object in Equips on or off together as one equipment set.
 */
using UnityEngine;

public class DungeonEquip : MonoBehaviour 
{
	public UnityEngine.GameObject[] Equips;
	public void Disable()
	{
		for(int i = 0; i < Equips.Length; i++)
		{
			Equips[i].SetActive(false);
		}
	}
	public void Enable()
	{
		for(int i = 0; i < Equips.Length; i++)
		{
			Equips[i].SetActive(true);
		}
	}
}
