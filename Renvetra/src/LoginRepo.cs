/*
 * Holds the seven rewards of the daily login cycle in a singleton that survives scene loads.
 */
using UnityEngine;

/// <summary>
/// The daily login reward cycle: day i of the cycle grants LoginItems[i].
/// </summary>
public class LoginRepo : MonoBehaviour
{
    public enum LoginBonusType
    {
        INGREDIENT,
        COIN,
        GEM,
        ELIXIR
    }

    private static LoginRepo _instance;
    public static LoginRepo Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// IngredientId is set only on INGREDIENT entries; the other entries carry just a type and a
    /// Quantity.
    /// </summary>
    public LoginItem[] LoginItems =
    {
        new LoginItem { Type = LoginBonusType.COIN, Quantity = 100 },
        new LoginItem { Type = LoginBonusType.INGREDIENT, IngredientId = 4, Quantity = 5 },
        new LoginItem { Type = LoginBonusType.GEM, Quantity = 2 },
        new LoginItem { Type = LoginBonusType.COIN, Quantity = 200 },
        new LoginItem { Type = LoginBonusType.INGREDIENT, IngredientId = 1, Quantity = 3 },
        new LoginItem { Type = LoginBonusType.ELIXIR, Quantity = 1 },
        new LoginItem { Type = LoginBonusType.GEM, Quantity = 5 }
    };

    /// <summary>
    /// The first instance is kept across scene loads. Any later copy destroys its whole game
    /// object, so a reloaded scene keeps the original list.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the live instance clears the reference, so a destroyed duplicate cannot leave
        // Instance null.
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
