using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;

public class LoginItemViewer : MonoBehaviour
{
    #region DataMember

    public LocalizeLabel Day;
    public LocalizeLabel ItemName;
    public Text ItemQty;
    public Image ItemIcon;
    public GameObject ClaimedIcon;
    public GameObject ClaimBG;

    #endregion

    #region Public

    /// <summary>
    /// Id matters only for ingredients and forms the name key "ING_NAME_" + id. Gems use the
    /// "CRYSTAL" key. Other types leave the name unchanged.
    /// </summary>
    public void SetUpItem(LoginRepo.LoginBonusType type, int day, int id, int qty, Sprite icon)
    {
        Day.SetDay(day, "DAY");
        ItemIcon.sprite = icon;

        ItemQty.text = qty + string.Empty;
        if (type == LoginRepo.LoginBonusType.INGREDIENT)
        {
            ItemName.SetKey("ING_NAME_" + id);
        }
        else if (type == LoginRepo.LoginBonusType.COIN)
        {
            ItemName.SetKey("COIN");
        }
        else if (type == LoginRepo.LoginBonusType.GEM)
        {
            ItemName.SetKey("CRYSTAL");
        }
        else if (type == LoginRepo.LoginBonusType.ELIXIR)
        {
            ItemName.SetKey("ELIXIR");
        }

    }

    #endregion
}
