using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The recipe a story customer gives when their story ends: the dish's icon and name.
/// </summary>
public class RecipeGiftViewer : MonoBehaviour
{
    public Image RecipeIcon;
    public LocalizeLabel RecipeName;

    public void UpdateRecipe(Recipe recipe)
    {
        Ingredient dish = GameDataInitiator.Instance.IngredientsList.GetIngredient((int)recipe.FoodResultId);
        RecipeIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite((int)dish.SpriteId);
        RecipeName.SetKey("ING_NAME_" + dish.Id);
    }
}
