/*
 * Flies up to CoinCount pooled coins from a given point toward CoinTarget's position, through each
 * coin's CoinMover. AnimateCoinIn takes coins from CoinPool and hooks ReturnCoin as each mover's
 * arrival callback; the static Instance is kept by Awake and cleared in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// Flies a handful of pooled coins from a point to the coin counter.
/// </summary>
public class CoinAnimator : MonoBehaviour
{
    private static CoinAnimator _instance;
    public static CoinAnimator Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Pool of coin objects, each carrying a CoinMover.
    /// </summary>
    public ObjectPool CoinPool;
    public GameObject CoinTarget;
    public int CoinCount = 5;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Debug.Log("Instance already exist, destroying object");
            // Destroys only this component, not its GameObject.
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

    public void AnimateCoinIn(Vector3 start)
    {
        for (int i = 0; i < CoinCount; i++)
        {
            GameObject coin = CoinPool.GetPooledObject();
            // An empty pool ends the loop early, so fewer coins fly.
            if (coin == null)
                return;

            coin.SetActive(true);
            CoinMover mover = coin.GetComponent<CoinMover>();
            // Assigned, not added, so a reused coin drops its earlier handler.
            mover.OnMovedIn = ReturnCoin;
            mover.StartMoveIn(start, CoinTarget.transform.position);
        }
    }

    private void ReturnCoin(CoinMover mover)
    {
        CoinPool.ReturnPooledObject();
    }
}
