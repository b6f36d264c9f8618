/*
 * Keeps the book's notification badges in step with the player's BookNotif data. Start runs a
 * coroutine that waits until PlayerDataController reports it is loaded, then subscribes to
 * OnRecipeAdded and refreshes every badge; each added recipe triggers the same refresh.
 * ActivateMainNotif sets the main badge from HasNewItem and then the three category badges from
 * their own flags. The Open methods mark a category as viewed, but only when it has something new.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BookNotifController : MonoBehaviour
{
    public GameObject MainNotif;
    public GameObject RecipeNotif;
    public GameObject MonsterNotif;
    public GameObject IngredientNotif;

    /// <summary>
    /// Set only after the subscription, so OnDestroy unsubscribes only when a subscription was
    /// actually made.
    /// </summary>
    bool _isEventAssigned;

    void Start()
    {
        StartCoroutine(WaitInit());
    }

    void OnDestroy()
    {
        if (_isEventAssigned)
        {
            // Skips unsubscribing when the player data controller no longer exists.
            if (PlayerDataController.Instance != null)
            {
                var bookNotif = PlayerDataController.Instance.BookNotif;
                bookNotif.OnRecipeAdded -= CheckRecipeNotif;
            }
        }
    }

    IEnumerator WaitInit()
    {
        // Checked every frame; BookNotif is not read until IsLoaded turns true.
        yield return new WaitUntil(() => PlayerDataController.Instance.IsLoaded);

        var bookNotif = PlayerDataController.Instance.BookNotif;
        bookNotif.OnRecipeAdded += CheckRecipeNotif;
        _isEventAssigned = true;
        
        ActivateMainNotif();
    }

    /// <summary>
    /// The id of the added recipe is ignored; any addition recomputes all badges.
    /// </summary>
    void CheckRecipeNotif(int id)
    {
        ActivateMainNotif();
    }

    public void ActivateMainNotif()
    {
        if (PlayerDataController.Instance.BookNotif.HasNewItem())
        {
            MainNotif.SetActive(true);
        }
        else
        {
            MainNotif.SetActive(false);
        }

        ActivateRecipeNotif();
        ActivateMonsterNotif();
        ActivateIngredientNotif();
    }

    public void ActivateRecipeNotif()
    {
        if (PlayerDataController.Instance.BookNotif.HasNewRecipe)
        {
            RecipeNotif.SetActive(true);
        }
        else
        {
            RecipeNotif.SetActive(false);
        }
    }

    public void ActivateMonsterNotif()
    {
        if (PlayerDataController.Instance.BookNotif.HasNewMonster)
        {
            MonsterNotif.SetActive(true);
        }
        else
        {
            MonsterNotif.SetActive(false);
        }
    }

    public void ActivateIngredientNotif()
    {
        if (PlayerDataController.Instance.BookNotif.HasNewIngredient)
        {
            IngredientNotif.SetActive(true);
        }
        else
        {
            IngredientNotif.SetActive(false);
        }
    }

    public void OpenRecipe()
    {
        if (PlayerDataController.Instance.BookNotif.HasNewRecipe)
        {
            PlayerDataController.Instance.BookNotif.ViewRecipe();
        }
    }

    public void OpenMonster()
    {
        if (PlayerDataController.Instance.BookNotif.HasNewMonster)
        {
            PlayerDataController.Instance.BookNotif.ViewMonster();
        }
    }

    public void OpenIngredient()
    {
        if (PlayerDataController.Instance.BookNotif.HasNewIngredient)
        {
            PlayerDataController.Instance.BookNotif.ViewIngredient();
        }
    }
}
