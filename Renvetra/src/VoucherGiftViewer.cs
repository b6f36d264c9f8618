/*
 * Fills a reward slot with a localized name key, a quantity label and an icon chosen by reward
 * type. Coin, gem and elixir use sprites set on the component, and ingredients use the ingredient
 * sprite repository. Costumes use a prefab loaded from Resources the first time one is needed.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;

public class VoucherGiftViewer : MonoBehaviour
{
    public Sprite CoinIcon;
    public Sprite GemIcon;
    public Sprite ElixirIcon;

    public Image ItemIcon;
    public LocalizeLabel ItemName;
    public Text ItemQuantity;

    /// <summary>
    /// Created lazily in the Costume case and reused by later calls on this viewer.
    /// </summary>
    private MonsterBookRepo _costumeIcons;

    public void SetItem(VoucherConn.RewardType type, int id, int quantity)
    {
        switch (type)
        {
            case VoucherConn.RewardType.Coin:
                ItemName.SetKey("COIN");
                ItemQuantity.text = quantity + "x";
                ItemIcon.sprite = CoinIcon;
                break;
            case VoucherConn.RewardType.Gem:
                ItemName.SetKey("CRYSTAL");
                ItemQuantity.text = quantity + "x";
                ItemIcon.sprite = GemIcon;
                break;
            case VoucherConn.RewardType.Elixir:
                ItemName.SetKey("ELIXIR");
                ItemQuantity.text = quantity + "x";
                ItemIcon.sprite = ElixirIcon;
                break;
            case VoucherConn.RewardType.Costume:
                ItemName.SetKey("TAILOR_NAME_" + id);
                // Costumes always show 1x, whatever quantity is passed.
                ItemQuantity.text = "1x";
                if(_costumeIcons == null)
                {
                    var repo = Instantiate(Resources.Load("Tavern/CostumeIcon", typeof(GameObject))) as GameObject;
                    _costumeIcons = repo.GetComponent<MonsterBookRepo>();
                }
                // The avatar index is one above the costume id: id 3 reads name key TAILOR_NAME_3
                // and avatar 4.
                ItemIcon.sprite = _costumeIcons.GetAvatar(id+1);
                break;
            case VoucherConn.RewardType.Ingredient:
                ItemName.SetKey("ING_NAME_" + id);
                ItemQuantity.text = quantity + "x";
                ItemIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite(id);
                break;

            // Other types keep the icon, name and quantity from the previous call.
            default:
                break;
        }
    }
}
