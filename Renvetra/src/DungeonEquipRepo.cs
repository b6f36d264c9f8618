/*
 * Shows one set by disabling every set, then enabling the one at id.
 */
using UnityEngine;

public class DungeonEquipRepo : MonoBehaviour
{
	public DungeonEquip[] Equips;

	public void Activate(int id)
	{
		// An id past the end, such as 5 with three sets, falls back to set 0.
		if(id >= Equips.Length)
		{
			id = 0;
		}
		for(int i = 0; i < Equips.Length; i++)
		{
			Equips[i].Disable();
		}		
		Equips[id].Enable();
	}
}
