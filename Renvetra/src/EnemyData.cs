/*
 * Holds one enemy's combat stats, which Init fills from the monster assigned to a dungeon floor in
 * the global game data. Health can only be lowered through DecreaseHealth, which clamps it at
 * zero.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemyData
{
    public int Id;
    public int MaxHealth;
    public int Damage;
    public float AttackDelay;
    public int ItemId;
    private int _health;
    public int Health { get { return _health; } }

    /// <summary>
    /// Init resets health to full, so calling it again revives the enemy.
    /// </summary>
    public void Init(int dungeonId)
    {
        DungeonFloor CurrentDungeonFloor = GameDataInitiator.Instance.FloorsList.Floors[dungeonId];
        Monster m = GameDataInitiator.Instance.MonsterList.Monsters[(int)CurrentDungeonFloor.MonsterId];
        Id = (int)m.Id;
        MaxHealth = (int)m.HP;
        Damage = (int)m.Attack;
        AttackDelay = (float)m.AttackDelay;
        // The drop reuses the monster's id as the ingredient id.
        ItemId = (int)m.Id;
        _health = MaxHealth;
    }

    public void DecreaseHealth(int damage)
    {
        _health -= damage;
        if(_health <= 0)
        {
            _health = 0;
        }
    }
    public List<Ingredient> GetDropItems()
    {
        List<Ingredient> dropItems = new List<Ingredient>();

        Ingredient ingr = new Ingredient(GameDataInitiator.Instance.IngredientsList.GetIngredient(ItemId));
        dropItems.Add(ingr);
        return dropItems;
    }
    public bool IsDead()
    {
        if(_health <= 0)
        {
            return true;
        }
        return false;
    }
    public void SetRare()
    {
        // Call this after Init, which would overwrite the scaled values. For example, 50 HP and 8
        // damage become 200 and 32.
        MaxHealth *= 4;
        _health = MaxHealth;
        Damage *= 4;
    }
}
