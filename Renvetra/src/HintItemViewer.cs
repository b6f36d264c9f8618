/*
 * One hint row showing an ingredient; a click reports its ingredient id through
 * OnIngredientHintClicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renvetra.Localize;

public class HintItemViewer : MonoBehaviour
{
    public LocalizeLabel HintText;
    public LocalizeLabel ItemName;
    public Image IngredientIcon;
    public GameObject LearnedIcon;

    private int _ingredientId = -1;

    public UnityAction<int> OnIngredientHintClicked = (int a) => {};

    public void SetId(int id)
    {
        _ingredientId = id;
    }

    public void ClickIngredient()
    {
        // A row that SetId never reached keeps -1 and ignores clicks.
        if (_ingredientId == -1)
            return;
        
        OnIngredientHintClicked(_ingredientId);
    }
}
