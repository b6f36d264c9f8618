/*
 * Steps through a comic made of pages and panels, one panel per call to Next. Start opens page 0
 * and plays its first panel. Next plays the following panel, opens the next page when a page's
 * panels run out, and after the last page stores a tutorial flag and moves to the main scene.
 * Earlier pages are not hidden when a new one opens.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ComicController : MonoBehaviour
{
    public ComicPage[] Pages;

    private int _indexPage;
    private int _indexPanel;

    private void Start()
    {
        Debug.Log("Masuk Tutorial Tavern");
        StartPage(_indexPage);

        // The flag is written only after the event is sent, so the analytics event goes out once
        // for as long as local storage keeps the flag.
        bool isSent = LocalStorageRepository.GetInt("mr_analytics_main_story", 0) == 1;
        if (!isSent)
        {
            MyAnalytics.Instance.SendFirstTimeData("FirstMainStory", System.DateTime.UtcNow.ToShortDateString());
            LocalStorageRepository.SetInt("mr_analytics_main_story", 1);
        }
        
    }

    private void StartPage(int index)
    {
        Pages[index].Page.SetActive(true);
        _indexPanel = 0;

        PlayPanel(_indexPage, _indexPanel);
    }

    private void PlayPanel(int page, int panel)
    {
        Pages[page].Animate(panel);
    }

    public void Next()
    {
        _indexPanel++;
        if (_indexPanel >= Pages[_indexPage].Panels.Length)
        {
            _indexPage++;
            if (_indexPage >= Pages.Length)
            {
                LocalStorageRepository.SetInt("mr_tutorial_first", 1);
                SceneController.Instance.MoveToMain();
            }
            else
            {
                StartPage(_indexPage);
            }
        }
        else
        {
            PlayPanel(_indexPage, _indexPanel);
        }
    }


}
