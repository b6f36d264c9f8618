using UnityEngine;

namespace Stores
{
    /// <summary>
    /// Battle monsters: each call instantiates a new copy of Resources prefab "Dungeon/Monster" + id,
    /// which carries the MonsterAnimator the caller looks up.
    /// </summary>
    public class MonsterAnimatorRepository : MonoBehaviour
    {
        private static MonsterAnimatorRepository _instance;
        public static MonsterAnimatorRepository Instance
        {
            get { return _instance; }
        }

        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
            else
            {
                Destroy(this);
            }
        }

        void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public GameObject GetCustomerAnimator(int monsterId)
        {
            return Instantiate(Resources.Load("Dungeon/Monster" + monsterId, typeof(GameObject))) as GameObject;
        }
    }
}
