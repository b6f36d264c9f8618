/*
 * Animates a gnome NPC. Once restaurant data has loaded and the gnome is unlocked and available,
 * it idles, then sits and drinks in a loop. A tap cancels any pending sit or drink coroutine and
 * plays a tap animation. When that animation completes, the player receives either an ingredient
 * gift or an elixir, shown through the tavern UI. Animation changes run through the Spine Complete
 * event, and each handler acts only when the current animation name matches its own.
 */
using UnityEngine;
using Spine.Unity;

public class GnomeController : MonoBehaviour {
    public Gnome MyGnome;
    public CharacterMover GnomeMover;
    public SkeletonAnimation GnomeAnimator;

    #region Animation_String
    public string AnimationPrefix = "npc_gnome";
    public string IdleAnimation = "_idle";
    public string TapAnimation = "_tap";
    public string WalkAnimation = "_walk";
    public string SitAnimation = "_sit";
    public string DrinkAnimation = "_drink";
    #endregion

    /// <summary>
    /// These handles let a tap stop a scheduled sit or drink before it overrides the tap animation.
    /// </summary>
    private Coroutine _waitForSit;
    private Coroutine _randomDrink;

    /// <summary>
    /// Chance of an elixir once the tutorial is done. A roll above this value gives a gift, so 0.3
    /// gives a gift about 70% of the time.
    /// </summary>
    public float ElixirChance = 0.3f;

    void Start () {
        MyGnome.Init();

        GnomeAnimator.state.Complete += ResetDrinkAnimation;

        GnomeMover.OnCharacterClicked += AnimateTap;

        GnomeMover.OnCharacterMoved += StopAnimation;

        StartCoroutine(WaitForRestaurant());
    }

    private System.Collections.IEnumerator WaitForRestaurant() {
        // Placement waits for OrderController because the unlock flag comes from its restaurant
        // data.
        yield return new WaitUntil(() => {
            return OrderController.Instance.IsLoaded;
        });

        if (OrderController.Instance.MyRestaurant.IsGnomeUnlocked) {
            // An unavailable gnome is placed out of view. An available one is placed at the
            // origin, idles, and sits after 3 to 5 seconds.
            if (!MyGnome.IsAvailable()) {
                GnomeMover.PlaceCharacterOut();
            } else {
                GnomeMover.PlaceCharacterTo(Vector3.zero);
                AnimateIdle();
                _waitForSit = StartCoroutine(WaitSit());
            }
        } else {
            GnomeMover.PlaceCharacterOut();
        }
    }

    private System.Collections.IEnumerator WaitSit() {
        float waiting = Random.Range(3f, 5f);
        yield return new WaitForSeconds(waiting);
        AnimateSit();
    }

    private void AnimateTap() {
        if (_waitForSit != null) {
            StopCoroutine(_waitForSit);
            _waitForSit = null;
        }

        if (_randomDrink != null) {
            StopCoroutine(_randomDrink);
            _randomDrink = null;
        }

        GnomeMover.IsClickable = false;

        // This handler acts only when the tap animation completes, because it checks the animation
        // name first.
        GnomeAnimator.state.Complete += ResetTapAnimation;

        GnomeAnimator.state.SetAnimation(0, AnimationPrefix + TapAnimation, true);
        GnomeAnimator.state.Apply(GnomeAnimator.skeleton);
    }

    private void ResetTapAnimation(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (GnomeAnimator.AnimationName == AnimationPrefix + TapAnimation) {
            AnimateIdle();
            bool hasCompletedTutorial = LocalStorageRepository.GetInt("mr_gnome_tutorial", 0) == 1;
            // Before the stored tutorial flag is 1, a tap always gives an elixir and loads the
            // gnome tutorial.
            if (hasCompletedTutorial) {
                float chance = Random.Range(0f, 1f);
                // For example, a roll of 0.5 is above 0.3 and gives a gift, while a roll of 0.2
                // gives an elixir.
                if (chance > ElixirChance) {
                    MyGnome.ClaimGift();
                    // The gift details are read after ClaimGift, using the gnome's gift id to look
                    // up the sprite and name and its quantity for the count.
                    Ingredient giftIngredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(MyGnome.GetGiftId());
                    Sprite sprite = IngredientResourcesRepository.Instance.GetIngredientSprite(giftIngredient.SpriteId);
                    TavernUIController.Instance.GnomeGiftViewer.SetGift(giftIngredient.Id, sprite, giftIngredient.Name, MyGnome.GetQuantity());
                    TavernUIController.Instance.GnomeGiftViewer.ViewGift();
                } else {
                    MyGnome.GetElixir();
                    TavernUIController.Instance.GnomeGiftViewer.ViewElixir();
                }
            } else {
                MyGnome.GetElixir();
                TavernUIController.Instance.GnomeGiftViewer.ViewElixir();
                TavernUIController.Instance.TutorialController.LoadGnomeTutorial();
            }

            // Runs after both branches so the gift or elixir that was set is displayed.
            TavernUIController.Instance.DisplayGnomeGift();
        }
    }

    private void AnimateIdle() {
        GnomeAnimator.state.SetAnimation(0, AnimationPrefix + IdleAnimation, true);
        GnomeAnimator.state.Apply(GnomeAnimator.skeleton);
    }

    public void AnimateWalkOut() {
        GnomeAnimator.state.SetAnimation(0, AnimationPrefix + WalkAnimation, true);
        GnomeAnimator.state.Apply(GnomeAnimator.skeleton);
        // Only x changes, so the gnome walks horizontally at its current height and depth.
        Vector3 targetPos = GnomeMover.transform.position;
        targetPos.x = -6;
        GnomeMover.MoveTo(targetPos);
    }

    public void AnimateSit() {
        GnomeAnimator.state.SetAnimation(0, AnimationPrefix + SitAnimation, true);
        GnomeAnimator.state.Apply(GnomeAnimator.skeleton);

        // Each sit schedules one drink 3 to 5 seconds later, and ResetDrinkAnimation returns to
        // sitting when it ends, which repeats the cycle until a tap.
        _randomDrink = StartCoroutine(AnimateDrink());
    }

    private System.Collections.IEnumerator AnimateDrink() {
        float wait = Random.Range(3f, 5f);

        yield return new WaitForSeconds(wait);

        GnomeAnimator.state.SetAnimation(0, AnimationPrefix + DrinkAnimation, true);
        GnomeAnimator.state.Apply(GnomeAnimator.skeleton);
    }

    private void ResetDrinkAnimation(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (GnomeAnimator.AnimationName == AnimationPrefix + DrinkAnimation) {
            AnimateSit();
        }
    }

    private void StopAnimation() {
        // Clears every track whenever the mover reports movement, leaving no animation playing.
        GnomeAnimator.state.ClearTracks();
    }
}
