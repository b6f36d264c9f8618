/*
 * Each method stores a flag of 1 under its own local-storage key, then asks SceneController to
 * move to the kitchen scene.
 */
using UnityEngine;

public class ShortcutManager : MonoBehaviour {
	public void OpenInventory()
    {
        LocalStorageRepository.SetInt("mr_sc_invent", 1);
        SceneController.Instance.MoveToKitchen();
    }

    public void OpenOrder()
    {
        LocalStorageRepository.SetInt("mr_sc_order", 1);
        SceneController.Instance.MoveToKitchen();
    }
}
