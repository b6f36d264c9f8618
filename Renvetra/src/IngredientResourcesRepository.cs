using UnityEngine;

/// <summary>
/// Ingredient icons, loaded from Resources "Ingredients/&lt;sprite id&gt;". The data keeps each
/// ingredient's sprite id equal to its id, so callers may pass either.
/// </summary>
public class IngredientResourcesRepository : MonoBehaviour
{
    private static IngredientResourcesRepository _instance;
    public static IngredientResourcesRepository Instance
    {
        get { return _instance; }
    }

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
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public Sprite GetIngredientSprite(int spriteId)
    {
        return Resources.Load<Sprite>("Ingredients/" + spriteId);
    }
}
