using UnityEngine;

// The tavern as the host plays it: a save laid out before the start, then taps and waits typed into the host.
static class Tavern
{
    // A player past the opening: the story customer is waiting, the first weapon and the kitchen walk are done
    // (no tutorial, and the daily login not yet due), and every feature tutorial has been seen.
    public static BootSession Settled(int mainOrderId = 0)
    {
        var s = new BootSession().SkipComic();
        foreach (string key in new[] { "mr_first_weapon", "mr_cook_tutorial", "mr_fairy_tutorial", "mr_gnome_tutorial",
            "mr_ads_tutorial", "mr_elixir_tutorial", "mr_hunter_tutorial" })
        {
            PlayerPrefs.SetInt(key, 1);
        }
        var restaurant = new Restaurant { MainOrderId = mainOrderId, IsMainTriggered = true };
        LocalStorageRepository.SetString("mr_resto", JsonUtility.ToJson(restaurant));
        return s;
    }

    // Types a line and lets the game run on for the given time.
    public static void Type(this BootSession s, string line, float seconds)
    {
        s.Type(line);
        Engine.Run(seconds);
    }

    // Reads the story through: each line is shown whole (Skip) and then left (Next).
    public static void ReadStory(this BootSession s)
    {
        MainOrderEventController story = MainOrderEventController.Instance;
        while (Engine.RunUntil(() => story.NextButton.activeSelf || !story.IsEventPlaying, 30f) && story.IsEventPlaying)
        {
            s.Type("tap Next");
        }
        Engine.Run(3f);
    }
}
