/*
 * Pools copies of one object under a parent and tracks which copies are idle and which are handed
 * out. Awake creates both lists, and Start fills the idle list with PooledAmount inactive copies.
 * GetPooledObject moves an object to the active list, and ReturnPooledObject moves one back once
 * it has been deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectPool : MonoBehaviour
{

    public GameObject PooledObj;
    public int PooledAmount = 20;
    public bool WillGrow = true;
    public GameObject Parent;


    List<GameObject> _poolIdle;
    List<GameObject> _poolActive;

    void Awake()
    {
        _poolIdle = new List<GameObject>();
        _poolActive = new List<GameObject>();
    }

    void Start()
    {
        InitObjectList();
    }

    void InitObjectList()
    {
        for (int i = 0; i < PooledAmount; i++)
        {
            GameObject obj = Instantiate(PooledObj);
            obj.SetActive(false);
            obj.transform.SetParent(Parent.transform, false);

            _poolIdle.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {

        // Idle objects are handed out oldest first, still inactive, and the caller activates them.
        if (_poolIdle.Count > 0)
        {
            _poolActive.Add(_poolIdle[0]);
            GameObject obj = _poolIdle[0];
            _poolIdle.RemoveAt(0);
            return obj;

        }
        else if (WillGrow)
        {
            // When the idle list is empty and growing is allowed, a new inactive copy goes
            // straight to the active list. Otherwise the method returns null.
            GameObject obj = Instantiate(PooledObj);
            obj.SetActive(false);
            obj.transform.SetParent(Parent.transform, false);

            _poolActive.Add(obj);
            return obj;
        }
        return null;
    }

    public GameObject ReturnPooledObject()
    {
        GameObject obj = null;
        // Returns at most one object per call: the first handed-out object that is no longer
        // active in the hierarchy, or null if there is none.
        for (int i = 0; i < _poolActive.Count; i++)
        {
            if (!_poolActive[i].activeInHierarchy)
            {
                _poolIdle.Add(_poolActive[i]);
                obj = _poolActive[i];
                _poolActive.RemoveAt(i);
                break;
            }
        }
        return obj;
    }
}
