/*
 * Builds and fills the paged ingredient book. Start takes a snapshot of the ingredient ids in
 * IngredientsList key order. The first RefreshView calls InitData, which creates MaxItemPerPage
 * cells from a resource, adds extra pages as needed, fills them and routes each cell's click to
 * the description view. RefreshView then updates the lock and new marker of every ingredient,
 * marking new ones as viewed as it shows them.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class IngredientBookViewer : MonoBehaviour
{
    #region Ingredient Book Viewer

    public BookItemViewer[] BookItems;
    public GameObject ItemParent;
    public GameObject ItemList;
    public GameObject PageSelectionParent;
    public GameObject PageSelection;

    /// <summary>
    /// RefreshView walks the dictionary keys again with its own counter, so cells match this array
    /// only while the key order stays the same.
    /// </summary>
    private int[] _ingredientIds;
    private bool _isLoaded;

    public int MaxItemPerPage = 20;

    public UnityAction OnPageAdded = () => { };

    void Start()
    {
        _isLoaded = false;

        var list = new List<int>();
        foreach (var id in GameDataInitiator.Instance.IngredientsList.Ingredients.Keys)
        {
            list.Add(id);
        }
        _ingredientIds = list.ToArray();
    }

    void InitData()
    {
        // Must run after Start, because ExpandPage and UpdateView read _ingredientIds.
        BookItems = new BookItemViewer[MaxItemPerPage];
        for (int i = 0; i < MaxItemPerPage; i++)
        {
            GameObject itemObj = Instantiate(Resources.Load("Kitchen/Book Item", typeof(GameObject))) as GameObject;

            itemObj.transform.SetParent(ItemList.transform, false);
            BookItems[i] = itemObj.GetComponent<BookItemViewer>();
        }

        ExpandPage();
        UpdateView();

        for (int i = 0; i < BookItems.Length; i++)
        {
            BookItems[i].OnClicked += DisplayIngredientDescription;
        }

        _isLoaded = true;
    }

    public void ExpandPage()
    {
        if (_ingredientIds.Length > MaxItemPerPage)
        {
            // Counts pages beyond the first: with 20 per page, 45 ids give 45/20 = 2 more (3 in
            // all); 40 ids give 2, minus 1 for the exact fit, so 1 more.
            int pageAdded = _ingredientIds.Length / MaxItemPerPage;

            if (_ingredientIds.Length % MaxItemPerPage == 0)
            {
                pageAdded -= 1;
            }

            for (int i = 0; i < pageAdded; i++)
            {
                // Each clone copies ItemList with its cells, whose viewers are appended to
                // BookItems in child order.
                GameObject newItemList = Instantiate(ItemList);
                newItemList.transform.SetParent(ItemParent.transform, false);

                var itemViewers = newItemList.GetComponentsInChildren<BookItemViewer>();
                AddItems(itemViewers);

                GameObject newPageSelection = Instantiate(PageSelection);
                newPageSelection.transform.SetParent(PageSelectionParent.transform, false);
            }

            // When pages are added, UpdateView runs here and again right after in InitData.
            UpdateView();

            OnPageAdded();
        }
    }

    public void UpdateView()
    {
        for (int i = 0; i < BookItems.Length; i++)
        {
            if (i < _ingredientIds.Length)
            {
                var ingredient = GameDataInitiator.Instance.IngredientsList.Ingredients[_ingredientIds[i]];
                BookItems[i].ItemIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite(ingredient.SpriteId);
                BookItems[i].ItemName.SetKey("ING_NAME_"+ingredient.Id);

                BookItems[i].Index = i;

                if (PlayerDataController.Instance.Inventory.IngredientUnlock[_ingredientIds[i]])
                {
                    BookItems[i].Lock.SetActive(false);
                    // Id is set only for unlocked ingredients, so a fresh locked cell keeps -1.
                    BookItems[i].Id = _ingredientIds[i];
                }
                else
                {
                    BookItems[i].Lock.SetActive(true);
                }
            }
            else
            {
                // Cells past the last ingredient are hidden, e.g. the last 15 of 60 cells for 45
                // ingredients.
                BookItems[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshView()
    {
        if (!_isLoaded)
        {
            InitData();
        }

        int index = 0;
        foreach (var id in GameDataInitiator.Instance.IngredientsList.Ingredients.Keys)
        {
            // Unlike UpdateView, this also handles the new marker: an entry of 1 is shown once and
            // then marked viewed.
            if (PlayerDataController.Instance.Inventory.IngredientUnlock[id])
            {
                BookItems[index].Lock.SetActive(false);
                BookItems[index].Id = id;

                if (PlayerDataController.Instance.BookNotif.Ingredient[id] == 1)
                {
                    BookItems[index].NewIcon.SetActive(true);
                    PlayerDataController.Instance.BookNotif.ViewIngredient(id);
                }
                else
                {
                    BookItems[index].NewIcon.SetActive(false);
                }
            }
            else
            {
                BookItems[index].Lock.SetActive(true);
            }
            index++;
        }
    }

    private void AddItems(BookItemViewer[] items)
    {
        BookItemViewer[] newItems = new BookItemViewer[BookItems.Length + items.Length];
        BookItems.CopyTo(newItems, 0);
        items.CopyTo(newItems, BookItems.Length);
        BookItems = newItems;
    }

    void DisplayIngredientDescription(int ingredientId)
    {
        // Ids not in IngredientsList are ignored.
        if (!GameDataInitiator.Instance.IngredientsList.HasIngredient(ingredientId))
            return;

        var ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(ingredientId);

        KitchenUIController.Instance.ItemDescriptionViewer.SetDescription(IngredientResourcesRepository.Instance.GetIngredientSprite(ingredient.SpriteId), "ING", ingredient.Id + string.Empty);
        KitchenUIController.Instance.DisplayItemDescription();

    }

    #endregion

}
