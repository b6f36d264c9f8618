/*
 * Shows a chain of panels after the player levels up: the new level, then a recipe unlocked at
 * that level if there is one, then the diamond reward. Start runs a coroutine that waits for
 * player data to load before subscribing UpdateLevel to the level-up event. Closing one panel
 * opens the next, so repeated CheckOpenUI calls step through the chain; _isUIOpened mirrors the
 * last panel toggled.
 */
using System.Collections;
using System.Collections.Generic;
using Renvetra.Localize;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpViewer : MonoBehaviour {

    public GameObject LevelUpPanel;

    public Text LevelText;

    public GameObject RecipeReceivedPanel;

    public LocalizeLabel RecipeName;

    public Image RecipeIcon;

    public GameObject DiamondReceivedPanel;

    public Text DiamondText;

    public AudioClip LevelUpClip;

    private bool _isEventAssigned;
    private bool _isUIOpened;

    /// <summary>
    /// Level up UI is opened or not
    /// </summary>
    public bool IsUIOpened { get { return _isUIOpened; } }

    private void OnDestroy()
    {
        // The handler is attached only when WaitInit finishes, so nothing is unsubscribed if this
        // object is destroyed before loading completes.
        if (_isEventAssigned)
        {
            if (PlayerDataController.Instance != null)
            {
                PlayerData playerData = PlayerDataController.Instance.PlayerData;
                playerData.OnLevelUp -= UpdateLevel;
            }
        }
    }

    void Start()
    {
        StartCoroutine(WaitInit());
    }

    IEnumerator WaitInit()
    {
        // The controller and its PlayerData are waited on separately, because the data can still
        // be loading after the controller reports loaded.
        yield return new WaitUntil(() => PlayerDataController.Instance.IsLoaded);

        if (!PlayerDataController.Instance.PlayerData.IsLoaded)
        {
            Debug.Log("Player data is still not loaded, waiting for player data to load");
            yield return new WaitUntil(() => PlayerDataController.Instance.PlayerData.IsLoaded);
        }


        PlayerData playerData = PlayerDataController.Instance.PlayerData;
        playerData.OnLevelUp += UpdateLevel;
        _isEventAssigned = true;
    }

    /// <summary>
    /// Advances whichever panel is open, checked in chain order, and returns true; returns false
    /// when none of the three panels is active.
    /// </summary>
    public bool CheckOpenUI()
    {
        if (LevelUpPanel.activeSelf)
        {
            ShowLevelUp();
            return true;
        }

        if (RecipeReceivedPanel.activeSelf)
        {
            ShowRecipeBonus();
            return true;
        }

        if (DiamondReceivedPanel.activeSelf)
        {
            ShowDiamondBonus();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Change level label and show level up panel
    /// </summary>
    /// <param name="level"></param>
    public void UpdateLevel(ObscuredInt level)
    {
        SoundManager.Instance.PlaySFX(LevelUpClip);
        // Update level text
        LevelText.text = level + string.Empty;

        // Opens rather than toggles, so a level-up while the panel is already visible keeps it
        // shown.
        ShowLevelUp(true);
    }

    /// <summary>
    /// Toggle visibility level up panel based on value
    /// </summary>
    /// <param name="value"></param>
    public void ShowLevelUp(bool value)
    {
        LevelUpPanel.SetActive(value);
        _isUIOpened = value;
    }

    /// <summary>
    /// Toggle visibility level up panel
    /// </summary>
    public void ShowLevelUp()
    {
        // Closing continues the chain to the recipe check; opening stops here.
        bool value = !LevelUpPanel.activeSelf;
        LevelUpPanel.SetActive(value);
        _isUIOpened = value;

        if (value == false)
        {
            CheckNewRecipe();
        }
    }

    /// <summary>
    /// Check new recipe if there's any
    /// </summary>
    public void CheckNewRecipe()
    {
        // Only the first recipe whose MinLevel equals the current level is shown; if none matches,
        // the chain skips to the diamond panel.
        foreach (int id in GameDataInitiator.Instance.RecipesList.LevelUpRecipes.Keys)
        {
            // Get Recipe
            Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(id);

            if ((int)recipe.MinLevel == PlayerDataController.Instance.PlayerData.Level)
            {
                UpdateRecipe(recipe);
                // Show recipe bonus
                ShowRecipeBonus();
                return;
            }
        }

        ShowDiamondBonus();
    }

    /// <summary>
    /// Change value of text and sprite based on new recipe level
    /// </summary>
    /// <param name="recipe"></param>
    public void UpdateRecipe(Recipe recipe)
    {
        // Icon and name come from the ingredient the recipe produces, with the name key ING_NAME_
        // plus that ingredient's id.
        Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient((int)recipe.FoodResultId);
        Sprite icon = IngredientResourcesRepository.Instance.GetIngredientSprite((int)ingredient.SpriteId);
        RecipeIcon.sprite = icon;
        RecipeName.SetKey("ING_NAME_" + ingredient.Id);
    }

    /// <summary>
    /// Toggle visibility recipe bonus panel
    /// </summary>
    public void ShowRecipeBonus()
    {
        bool value = !RecipeReceivedPanel.activeSelf;
        RecipeReceivedPanel.SetActive(value);
        _isUIOpened = value;

        if (value == false)
        {
            ShowDiamondBonus();
        }
    }

    /// <summary>
    /// Toggle visibility diamond bonus panel
    /// </summary>
    public void ShowDiamondBonus()
    {
        // Last panel of the chain: closing it opens nothing more. The text reads x followed by
        // Constant.LEVEL_UP_DIAMOND.
        bool value = !DiamondReceivedPanel.activeSelf;
        DiamondText.text = "x" + Constant.LEVEL_UP_DIAMOND;
        DiamondReceivedPanel.SetActive(value);
        _isUIOpened = value;

    }
}
