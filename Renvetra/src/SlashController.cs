using UnityEngine;

/// <summary>
/// Holds the slash and block effects of the three weapon types and shows only the equipped one's:
/// type 0 sword and shield, 1 pike, any other value two-handed sword (as Hero picks its clips).
/// </summary>
public class SlashController : MonoBehaviour
{
    public SlashAnimator ShieldSwordAnim;
    public SlashAnimator PikeAnim;
    public SlashAnimator Sword2HAnim;

    public void Init(int equipType)
    {
        ShieldSwordAnim.gameObject.SetActive(equipType == 0);
        PikeAnim.gameObject.SetActive(equipType == 1);
        Sword2HAnim.gameObject.SetActive(equipType != 0 && equipType != 1);
    }
}
