/*
 * Downloads a version XML, stores the latest and minimum bundle numbers for Android and iOS, and
 * compares the compiled Android bundle against them. The outcome goes out through OnVersionChecked
 * as a success flag plus an error type. It reports NeedUpdate when below the minimum, NewUpdate
 * when behind the latest but not below the minimum, and None otherwise. Failures report
 * ConnectionError or VersionServerError. CheckVersion is a coroutine and must be run through
 * StartCoroutine. Only the Android numbers are compared; the iOS values are parsed and stored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Xml;

public class VersionManager : MonoBehaviour
{
    public enum VersionErrorType
    {
        None,
        NeedUpdate,
        VersionServerError,
        ConnectionError,
        NewUpdate
    }

    public const string CURRENT_ANDROID_VERSION = "1.26";
    public const int CURRENT_ANDROID_BUNDLE = 29;

    public const string CURRENT_IOS_VERSION = "1.10";
    public const int CURRENT_IOS_BUNDLE = 24;

    public string AndroidStoreLink = "https://play.google.com/store/apps/details?id=com.lansaren.monsterresto";
    public string IOSStoreLink = "https://itunes.apple.com/us/app/dungeon-chef/id1191669197?mt=8";
    public string XMLVersionLink = "https://downloads.example/games/monsterresto/version_check.xml";

    private int _latestAndroidBundle;
    private int _latestIOSBundle;

    private int _minAndroidBundle;
    private int _minIOSBundle;

    /// <summary>
    /// Starts as an empty delegate, so invoking it never fails for lack of subscribers; listeners
    /// add themselves with +=.
    /// </summary>
    public UnityAction<bool, VersionErrorType> OnVersionChecked = delegate(bool isSuccess, VersionErrorType error)
    {

    };

    private string _xmlText = string.Empty;
    private string _latestAndroidVersion = string.Empty;
    private string _latestIOSVersion = string.Empty;

    void Start()
    {
        // Stores the Android version string on every platform.
        LocalStorageRepository.SetString("mr_version", CURRENT_ANDROID_VERSION);
    }

    public IEnumerator CheckVersion()
    {
        Debug.Log("Start Check Version");

        bool hasConnection = (Application.internetReachability == NetworkReachability.NotReachable) ? false : true;
        Debug.Log("has Connection? " + hasConnection);
        if (hasConnection == true)
        {

            WWW www = new WWW(XMLVersionLink);
            yield return www;

            if (www.error != null)
            {
                Debug.Log(www.error);
                www.Dispose();
                OnVersionChecked(false, VersionErrorType.VersionServerError);
                yield break;
            }
            else
            {
                _xmlText = www.text;
                // Drops one leading character when the text does not start with '<', such as a
                // byte-order mark. Only one character is ever removed.
                if (_xmlText.Length > 0 && _xmlText[0] != '<')
                {
                    _xmlText = _xmlText.Remove(0, 1);
                }

                www.Dispose();

                //open up the XML Document and parse it
                if (!ParseXML(_xmlText))
                {
                    OnVersionChecked(false, VersionErrorType.VersionServerError);
                    yield break;
                }
            }

            Debug.Log("Finish parse");
            
            Debug.Log("Latest android Bundle: " + _latestAndroidBundle);

            // Example with current bundle 29: latest 31 and minimum 30 give NeedUpdate; latest 31
            // and minimum 28 give NewUpdate; latest 29 gives None whatever the minimum is.
            if (CURRENT_ANDROID_BUNDLE < _latestAndroidBundle)
            {
                if (CURRENT_ANDROID_BUNDLE < _minAndroidBundle)
                {
                    OnVersionChecked(true, VersionErrorType.NeedUpdate);
                }
                else
                {
                    OnVersionChecked(true, VersionErrorType.NewUpdate);
                }
            }
            else
            {
                OnVersionChecked(true, VersionErrorType.None);
            }
        }
        else
        {
            OnVersionChecked(false, VersionErrorType.ConnectionError);
        }
    }

    private bool ParseXML(string xml)
    {
        // An empty document counts as success and leaves the fields unchanged. On a first check
        // they are 0, so CheckVersion then reports None.
        if (string.IsNullOrEmpty(xml))
        {
            Debug.Log("XML file is empty, skip version check");
            return true;
        }

        // A missing node or a non-integer value throws and is caught, and the method returns
        // false. Fields assigned before the failing line keep their new values.
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            Debug.Log("Fetching data");

            _latestAndroidVersion = doc.SelectSingleNode("//version-check/android-version").InnerText;
            _latestAndroidBundle = int.Parse(doc.SelectSingleNode("//version-check/android-bundle").InnerText);
            _minAndroidBundle = int.Parse(doc.SelectSingleNode("//version-check/min-android-bundle").InnerText);

            _latestIOSVersion = doc.SelectSingleNode("//version-check/ios-version").InnerText;
            _latestIOSBundle = int.Parse(doc.SelectSingleNode("//version-check/ios-bundle").InnerText);
            _minIOSBundle = int.Parse(doc.SelectSingleNode("//version-check/min-ios-bundle").InnerText);

            Debug.Log("Parsing success");
            return true;
        }
        catch
        {
            Debug.Log("Error while loading xml file");
            return false;
        }
    }
}
