/*
 * Sets a flag when any achievement has a level left whose required quantity the player's current
 * points already meet. The flag changes only inside CheckNotif, so HasAchievement reports the
 * result of the last CheckNotif call and stays false until the first one.
 */
using UnityEngine;

public class AchievementNotif : MonoBehaviour {

    bool _hasAchievement = false;

    public bool HasAchievement
    {
        get
        {
            return _hasAchievement;
        }
    }

    public void CheckNotif()
    {
        for (int idx = 0; idx < AchievementRepo.Instance.Achievements.Length; ++idx)
        {
            int achId = AchievementRepo.Instance.Achievements[idx].Id;

            int level = PlayerDataController.Instance.Achievement.GetLevel(achId);
            // ReqQty is indexed by the player's level, so a level at or past its length means no
            // level remains to earn. For example, with three entries a player at level 3 is
            // skipped.
            if (level < (AchievementRepo.Instance.Achievements[idx].ReqQty.Length))
            {
                if (PlayerDataController.Instance.Achievement.GetCurrentPoint(achId) >= AchievementRepo.Instance.Achievements[idx].ReqQty[level])
                {
                    _hasAchievement = true;
                    return;
                }
            }
        }
        
        _hasAchievement = false;
    }
}
