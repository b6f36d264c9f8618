/*
 * Shows one enemy: Init builds fresh EnemyData for a dungeon, swaps in its animator model and
 * refreshes the HP bar and text. DamageEnemy lowers health, raises OnEnemyDefeated on death and
 * refreshes again. FirstInit must run before any HP refresh, or _hpScale stays zero and the bar
 * always tweens to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Stores;

public class EnemyVisualController : MonoBehaviour
{
    public EnemyData Data;
    public Slider HPBar;
    public Text HPText;
    /// <summary>
    /// Starts as an empty delegate so Invoke needs no null check.
    /// </summary>
    public UnityAction OnEnemyDefeated = () => { };
    public AudioClip AttackAudio;
    public GameObject MonsterParent;
    public MonsterAnimator MonsterAnimator;
    private GameObject _instantiatedObject;

    private Vector3 _hpScale;
    public void FirstInit()
    {
        // Only x is read later, as the full-bar value of 1.
        _hpScale = new Vector3(1, HPBar.value);
    }

    public void Init(int dungeonId)
    {
        Data = new EnemyData();
        Data.Init(dungeonId);
        
        SetAnimator(MonsterAnimatorRepository.Instance.GetCustomerAnimator(Data.Id));
        SetHP();
    }
    
    public void SetRare()
    {
        Debug.Log("Set Rare");
        Data.SetRare();
        MonsterAnimator.SetRare(true);
        SetHP();
    }

    private void SetHP()
    {
        SetHPBar();
        SetHPText();
    }

    public void SetAnimator(GameObject other)
    {
        // Destroys the previous model before adopting the new one.
        if (_instantiatedObject != null)
        {
            Destroy(_instantiatedObject);
        }

        _instantiatedObject = other;
        // Passing false keeps the model's local transform under the parent.
        _instantiatedObject.transform.SetParent(MonsterParent.transform, false);
        MonsterAnimator = _instantiatedObject.GetComponent<MonsterAnimator>();
        MonsterAnimator.SetStun(false);
        MonsterAnimator.AnimateIdle();
    }

    private void SetHPBar()
    {
        var val = _hpScale;
        // Float casts avoid integer division, e.g. Health 30 of MaxHealth 120 gives 0.25.
        val.x = (((float) Data.Health) / ((float) Data.MaxHealth)) * _hpScale.x;
        // Finishes any running tween first, so repeated hits don't stack animations.
        HPBar.DOComplete();
        HPBar.DOValue(val.x, 0.3f).SetEase(Ease.Linear);
    }

    private void SetHPText()
    {
        HPText.text = Data.Health + string.Empty;
    }

    public void DamageEnemy(int damage)
    {
        Data.DecreaseHealth(damage);

        // Listeners run before the HP display refreshes.
        if (Data.IsDead())
            OnEnemyDefeated.Invoke();

        SetHP();
    }
}
