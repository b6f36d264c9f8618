using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The HUD wardrobe: one tab of costumes, one of fairy skins. InitData builds both tabs once and
/// then raises OnFinishInit, which the market's rows wait for before they equip through it.
/// </summary>
public class CostumeViewer : MonoBehaviour
{
    public WardrobeTabViewer CostumeTabViewer;
    public WardrobeTabViewer FairyTabViewer;

    public UnityAction OnFinishInit = () => { };

    private bool _isLoaded;

    public bool IsLoaded
    {
        get { return _isLoaded; }
    }

    public void InitData()
    {
        if (_isLoaded)
            return;

        // The costume portraits come from the shared icon prefab, as the voucher gift loads them.
        if (CostumeTabViewer.CostumeIcon == null)
        {
            GameObject repo = Instantiate(Resources.Load("Tavern/CostumeIcon", typeof(GameObject))) as GameObject;
            CostumeTabViewer.CostumeIcon = repo.GetComponent<MonsterBookRepo>();
        }

        CostumeTabViewer.InitData(GameDataInitiator.Instance.TailorList.Tailors.Count);
        FairyTabViewer.InitData(GameDataInitiator.Instance.FairySkinList.Fairies.Count);

        _isLoaded = true;
        OnFinishInit();
    }

    /// <summary>
    /// Refreshes both tabs, e.g. when the wardrobe opens after something was bought.
    /// </summary>
    public void RefreshView()
    {
        CostumeTabViewer.RefreshView();
        FairyTabViewer.RefreshView();
    }
}
