/*
 * Shows every recipe in the recipe table as a paged grid of book items, each displayed as the food
 * it produces. Start copies the table's keys into _recipeIds. The first RefreshView builds the
 * first page, clones extra pages through ExpandPage, fills the slots with UpdateView and hooks up
 * clicks. Later RefreshView calls only update each slot's lock, Id and new badge. Slot i of
 * BookItems always stands for _recipeIds[i]. Clicking an item passes its Id to
 * DisplayRecipeDescription, which opens the item description panel for that recipe's food.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Paged book of every recipe, shown by its resulting food; the layout follows MonsterBookViewer.
/// </summary>
public class RecipeBookViewer : MonoBehaviour
{
    public BookItemViewer[] BookItems;
    public GameObject ItemParent;
    public GameObject ItemList;
    public GameObject PageSelectionParent;
    public GameObject PageSelection;
    public int MaxItemPerPage = 20;
    /// <summary>
    /// Recipe ids in the recipe table's key order, fixed once by Start. Start must run before the
    /// first RefreshView, because InitData and ExpandPage read this array.
    /// </summary>
    private int[] _recipeIds;
    /// <summary>
    /// Stays false until InitData finishes, so the item pool is built only once.
    /// </summary>
    private bool _isLoaded;
    /// <summary>
    /// Starts as an empty action so Invoke needs no null check; ExpandPage raises it after adding
    /// pages.
    /// </summary>
    public UnityAction OnPageAdded = () => { };

    // Use this for initialization
    void Start ()
    {
        _isLoaded = false;
        List<int> recipeIdList = new List<int> ();
        foreach (int recipeId in GameDataInitiator.Instance.RecipesList.Recipes.Keys)
        {
            recipeIdList.Add (recipeId);
        }
        _recipeIds = recipeIdList.ToArray ();
    }

    /// <summary>
    /// Builds the first page as MaxItemPerPage prefab items under ItemList.
    /// </summary>
    private void InitData ()
    {
        BookItems = new BookItemViewer[MaxItemPerPage];
        for (int i = 0; i < MaxItemPerPage; i++)
        {
            var itemObj = Instantiate(Resources.Load("Kitchen/Book Item", typeof(GameObject))) as GameObject;
            itemObj.transform.SetParent (ItemList.transform, false);
            BookItems[i] = itemObj.GetComponent<BookItemViewer>();
        }
        // Runs after the first page is filled, so each ItemList clone holds as many viewers as the
        // first page.
        ExpandPage ();
        UpdateView ();

        // Handlers are attached after ExpandPage, so items on the cloned pages, which are now in
        // BookItems, also get DisplayRecipeDescription.
        foreach (BookItemViewer item in BookItems)
        {
            item.OnClicked += DisplayRecipeDescription;
        }

        _isLoaded = true;
    }

    /// <summary>
    /// Extra pages: 41 recipes with 20 per page give 2, 40 give 1.
    /// </summary>
    public void ExpandPage () {
        if (_recipeIds.Length > MaxItemPerPage) {
            int len = _recipeIds.Length / MaxItemPerPage;
            if (_recipeIds.Length % MaxItemPerPage == 0) {
                len--;
            }
            for (int i = 0; i < len; i++) {
                GameObject newItemList = GameObject.Instantiate (ItemList);
                newItemList.transform.SetParent (ItemParent.transform, false);
                
                BookItemViewer[] itemViewers = newItemList.GetComponentsInChildren<BookItemViewer> ();
                AddItems (itemViewers);

                GameObject newPageSelection = GameObject.Instantiate (PageSelection);
                newPageSelection.transform.SetParent (PageSelectionParent.transform, false);
            }

            // Refills every slot, including those on the new pages. InitData calls UpdateView
            // again right after this.
            UpdateView ();

            OnPageAdded.Invoke ();
        }
    }

    /// <summary>
    /// Slot i shows _recipeIds[i]; slots past the recipe count are hidden, and Id is set only when
    /// the recipe is unlocked.
    /// </summary>
    public void UpdateView () {
        for (int i = 0; i < BookItems.Length; i++)
        {
            if (i < _recipeIds.Length)
            {
                var item = BookItems[i];
                var recipe = GameDataInitiator.Instance.RecipesList.Recipes[_recipeIds[i]];
                var ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient((int)recipe.FoodResultId);
                item.ItemIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite((int)ingredient.SpriteId);
                item.ItemName.SetKey ("ING_NAME_" + ingredient.Id);
                item.Index = i;

                if (PlayerDataController.Instance.Inventory.RecipeUnlock[_recipeIds[i]])
                {
                    item.Lock.SetActive(false);
                    item.Id = _recipeIds[i];
                }
                else
                {
                    item.Lock.SetActive(true);
                }
            }
            else 
            {
                // This only happens on the last page. For example, 41 recipes fill 3 pages of 20,
                // so slots 41 to 59 are hidden.
                BookItems[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshView ()
    {
        // On the first call, InitData has already set icons and names; this loop then sets the
        // lock, Id and badge for each slot.
        if (!_isLoaded) {
            InitData ();
        }
        // Indexed by recipe position, so BookItems must have at least _recipeIds.Length entries,
        // which ExpandPage ensures.
        for (int i = 0; i < _recipeIds.Length; i++)
        {
            if (PlayerDataController.Instance.Inventory.RecipeUnlock[_recipeIds[i]])
            {
                BookItems[i].Lock.SetActive(false);
                BookItems[i].Id = _recipeIds[i];

                // A 1 shows the badge once; ViewRecipe clears the flag.
                if (PlayerDataController.Instance.BookNotif.Recipe[_recipeIds[i]] == 1) {
                    BookItems[i].NewIcon.SetActive(true);

                    PlayerDataController.Instance.BookNotif.ViewRecipe(_recipeIds[i]);
                }else {
                    BookItems[i].NewIcon.SetActive(false);
                }
            }
            else
            {
                BookItems[i].Lock.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Copies the current viewers first and the new ones after them, so earlier slot indices stay
    /// valid.
    /// </summary>
    private void AddItems (BookItemViewer[] items) {
        BookItemViewer[] newItems =
            new BookItemViewer[this.BookItems.Length + items.Length];
        this.BookItems.CopyTo (newItems, 0);
        items.CopyTo (newItems, this.BookItems.Length);
        this.BookItems = newItems;
    }

    /// <summary>
    /// Ids not present in the recipe table are ignored; the description uses the food's ING keys.
    /// </summary>
    private void DisplayRecipeDescription (int recipeId)
    {
        if (!GameDataInitiator.Instance.RecipesList.Recipes.ContainsKey (recipeId))
        {
            return;
        }
        var recipe = GameDataInitiator.Instance.RecipesList.Recipes[recipeId];
        var ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient((int)recipe.FoodResultId);
        // Passes the food's sprite with the "ING" prefix and the ingredient id, the same id that
        // the book item's ING_NAME_ key uses.
        KitchenUIController.Instance.ItemDescriptionViewer.SetDescription(
            IngredientResourcesRepository.Instance.GetIngredientSprite((int)ingredient.SpriteId),
            "ING",
            ingredient.Id.ToString()
        );
        KitchenUIController.Instance.DisplayItemDescription();
    }
}
