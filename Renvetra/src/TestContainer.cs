/*
 * Keeps a static instance set in Awake and numbers its TestItems by array position in Start. On
 * Expand it clones ItemList under ItemParent and then raises OnAddedPage.
 */
using UnityEngine;
using UnityEngine.Events;

public class TestContainer : MonoBehaviour
{
    private static TestContainer _instance;
    public static TestContainer Instance { get { return _instance; } }

    public TestItem[] TestItems;
    public GameObject ItemParent;
    public GameObject ItemList;

    public UnityAction OnAddedPage = new UnityAction(() =>
    {

    });

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {

        for(int i = 0; i < TestItems.Length; i++)
        {
            TestItems[i].index = i;
        }

    }

    public void Expand()
    {
        GameObject tempList = Instantiate(ItemList);
        // Passing false keeps the clone's local layout values instead of preserving its world
        // position.
        tempList.transform.SetParent(ItemParent.transform, false);

        OnAddedPage.Invoke();

    }

}
