/*
 * Builds the paged recipe shop and refreshes it after purchases. Start keeps only recipes whose
 * obtain id is 0 and orders them by minimum level. InitData then fills the first page, clones it
 * until every recipe has a card, wires each card's buy event to BuyItem, and fills the cards. Each
 * card shows the ingredient the recipe produces, with that ingredient's sprite and buy price.
 * After a purchase, RefreshData reruns the lock, money and learned checks on each card in use, and
 * the purchase is reported to analytics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class RecipeShopViewer : MonoBehaviour
{
    public RecipeShopItem[] Items;
    public int MaxItemPerPage = 4;
    public GameObject ItemList;
    public GameObject ItemParent;
    public GameObject PageSelectionParent;
    public GameObject PageSelection;

    List<int> _recipeIds;

    public UnityEngine.Events.UnityAction OnPageAdded = () =>
    {

    };

    // Use this for initialization
    void Start()
    {
        _recipeIds = new List<int>();
        foreach (int key in GameDataInitiator.Instance.RecipesList.Recipes.Keys)
        {
            Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(key);
            if(recipe.ObtainId == 0)
            {
                _recipeIds.Add(key);
            }
        }

        SortByLevel();

        InitData();
    }

    void InitData()
    {
        Items = new RecipeShopItem[MaxItemPerPage];
        for (int i = 0; i < MaxItemPerPage; i++)
        {
            var itemObj = Instantiate(Resources.Load("Market/Recipe Item", typeof(GameObject))) as GameObject;
            // Cards sit under ItemList, so each clone of it made in ExpandPage comes with
            // MaxItemPerPage cards.
            itemObj.transform.SetParent(ItemList.transform, false);
            Items[i] = itemObj.GetComponent<RecipeShopItem>();
        }

        ExpandPage();

        foreach (var item in Items)
        {
            // Wired after ExpandPage so that cards on added pages also reach BuyItem.
            item.OnClickBuy += BuyItem;
        }

        RefreshView();
    }

    public void ExpandPage()
    {
        if (_recipeIds.Count > Items.Length)
        {

            // Counts the pages added beyond the first. For 9 recipes at 4 per page it gives 2, so
            // 12 cards. For 8 recipes it gives 2 minus 1, so 8 cards.
            int addPage = (_recipeIds.Count / MaxItemPerPage);
            if (_recipeIds.Count % MaxItemPerPage == 0)
                addPage--;

            for (int i = 0; i < addPage; i++)
            {
                GameObject itemListObj = Instantiate(ItemList);
                itemListObj.transform.SetParent(ItemParent.transform, false);
                RecipeShopItem[] newItems = itemListObj.GetComponentsInChildren<RecipeShopItem>();
                AddItems(newItems);

                GameObject pageObj = Instantiate(PageSelection);
                pageObj.transform.SetParent(PageSelectionParent.transform, false);
            }
            OnPageAdded();
        }
    }

    void RefreshView()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (i < _recipeIds.Count)
            {
                // SetData goes first because SetVisual looks up the recipe by the id it stores.
                Items[i].SetData(_recipeIds[i]);
                Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(_recipeIds[i]);
                Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(recipe.FoodResultId);
                Sprite icon = IngredientResourcesRepository.Instance.GetIngredientSprite((int)ingredient.SpriteId);

                Items[i].SetVisual(icon, recipe.Name, ingredient.BuyPrice);
            }
            else
            {
                // Spare cards on the last page are marked -1 and hidden.
                Items[i].RecipeId = -1;
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshData()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (i < _recipeIds.Count)
            {
                Items[i].CheckLevel();
                Items[i].CheckMoney();
                Items[i].CheckInventory();
            }
        }
    }


    void BuyItem(int recipeId, ObscuredInt price)
    {
        MarketShopController.Instance.BuyRecipe(recipeId, price);
        // Runs before the analytics call, so every card already reflects the new money and learned
        // state.
        RefreshData();
        Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(recipeId);

        MyAnalytics.Instance.SendBuyRecipe(recipe.Name);
    }

    void AddItems(RecipeShopItem[] items)
    {
        RecipeShopItem[] temp = new RecipeShopItem[Items.Length + items.Length];
        Items.CopyTo(temp, 0);
        items.CopyTo(temp, Items.Length);
        Items = temp;
    }

    void SortByLevel()
    {
        // Sorts ascending by MinLevel. List.Sort is not stable, so recipes that share a level may
        // come out in any order.
        _recipeIds.Sort((x, y) =>
        {
            Recipe recipeX = GameDataInitiator.Instance.RecipesList.GetRecipe(x);
            Recipe recipeY = GameDataInitiator.Instance.RecipesList.GetRecipe(y);

            if (recipeX.MinLevel > recipeY.MinLevel)
                return 1;
            else if (recipeX.MinLevel < recipeY.MinLevel)
                return -1;
            else
                return 0;
        });
    }
}
