using CodeStage.AntiCheat.ObscuredTypes;
using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton holding the battle's result panels. A win shows the winning banner and the choice
/// between the kill event and the prize; the prize panel plays the drops and shows any new recipe,
/// diamonds or elixir the win gave. A defeat shows the lose panel, with the revive offer until the
/// fight's one revive is used.
/// </summary>
public class DungeonUIController : MonoBehaviour
{
    private static DungeonUIController _instance;

    #region UI Holder
    public GameObject WinningPanel;
    public GameObject SkipEventPanel;
    public GameObject PrizePanel;
    public GameObject LosePanel;
    public GameObject ReviveOption;
    public PopUpAnimator WinPopUp;
    public PopUpAnimator SkipEventPopUp;
    public PopUpAnimator PrizePopUp;
    public PopUpAnimator LosePopUp;

    public GameObject RecipeReceived;
    public LocalizeLabel RecipeName;
    public Image RecipeIcon;
    public GameObject DiamondReceived;
    public Text DiamondText;
    public GameObject ElixirReceived;

    public WinPanelController WinPanelController;
    public SkipEventViewer SkipeEventViewer;
    public DungeonTutorialController TutorialController;
    public LosePanelController LosePanelController;
    #endregion

    #region Getter Setter
    public static DungeonUIController Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("Dungeon UI Controller not init");
            }

            return _instance;
        }
    }
    #endregion

    #region Unity Life Cycle
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Debug.Log("Instance already exist, destroying object");
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
    #endregion

    /// <summary>
    /// Toggles the panel, as the other Display methods do.
    /// </summary>
    public void DisplayWinningPanel()
    {
        Toggle(WinningPanel, WinPopUp);
    }

    public void DisplaySkipEvent()
    {
        Toggle(SkipEventPanel, SkipEventPopUp);
    }

    /// <summary>
    /// Opening the prize panel flies the drops, already in the inventory, into it.
    /// </summary>
    public void DisplayPrizePanel()
    {
        if (Toggle(PrizePanel, PrizePopUp))
        {
            StartCoroutine(WinPanelController.ItemDrop.PlayIngredient());
        }
    }

    public void ShowLosePanel(bool isRevived)
    {
        ReviveOption.SetActive(!isRevived);
        if (!isRevived)
        {
            LosePanelController.CheckButtons();
        }
        DisplayLosePanel(true);
    }

    public void DisplayLosePanel(bool value)
    {
        if (value)
        {
            LosePanel.SetActive(true);
            LosePopUp.AnimateEnable();
        }
        else
        {
            LosePopUp.AnimateDisable();
        }
    }

    public void SetNewRecipe(Recipe recipe)
    {
        Ingredient food = GameDataInitiator.Instance.IngredientsList.GetIngredient(recipe.FoodResultId);
        RecipeIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite(food.SpriteId);
        RecipeName.SetKey("ING_NAME_" + food.Id);
        RecipeReceived.SetActive(true);
    }

    public void GetDiamond(ObscuredInt quantity)
    {
        DiamondText.text = "x" + quantity;
        DiamondReceived.SetActive(true);
    }

    public void GetElixir()
    {
        ElixirReceived.SetActive(true);
    }

    /// <summary>
    /// The prize panel's and the lose panel's way out.
    /// </summary>
    public void BackToTavern()
    {
        SceneController.Instance.MoveToTavern();
    }

    private bool Toggle(GameObject panel, PopUpAnimator popUp)
    {
        bool isActive = !panel.activeSelf;
        if (isActive)
        {
            panel.SetActive(true);
            popUp.AnimateEnable();
        }
        else
        {
            popUp.AnimateDisable();
        }
        return isActive;
    }
}
