/*
 * Button handlers that switch the shared localization controller to Japanese or English.
 */
using Renvetra.Localize;
using UnityEngine;

public class LanguageViewer : MonoBehaviour {

	public void SelectJapan(){
        LocalizationController.Instance.SetJapan();
    }

    public void SelectEnglish(){
        LocalizationController.Instance.SetEnglish();
    }
}
