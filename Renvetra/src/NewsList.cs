/*
 * Holds news entries for JsonUtility. SetFromJson overwrites the list from a JSON string, and the
 * getters read an entry by its list position. Link lookups take the language-specific string when
 * it is non-empty and fall back to def; image lookups return the language field as stored. It
 * starts with one placeholder entry whose id is -1 and whose strings are empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NewsList {
  public List<NewsData> news;

  [System.Serializable]
  public class NewsData {
    public int id;
    public int type;
    public MultiLanguage image_url;
    public MultiLanguage link_url;

    public NewsData() {
      id = -1;
      type = 0;
      image_url = new MultiLanguage();
      link_url = new MultiLanguage();
    }

    /// <summary>
    /// Same fallback as the list-level GetUrl, but on this entry. A LanguageType.jp request with an
    /// empty jp link returns def, and def or any other value returns def directly.
    /// </summary>
    public string GetUrl(LanguageType type) {
      switch (type) {
        case LanguageType.en:
          if (string.IsNullOrEmpty(link_url.en)) {
            return link_url.def;
          }
          else {
            return link_url.en;
          }
        case LanguageType.id:
          if (string.IsNullOrEmpty(link_url.id)) {
            return link_url.def;
          }
          else {
            return link_url.id;
          }
        case LanguageType.jp:
          if (string.IsNullOrEmpty(link_url.jp)) {
            return link_url.def;
          }
          else {
            return link_url.jp;
          }
        case LanguageType.def:
          return link_url.def;
        default:
          return link_url.def;
      }
    }
  }

  [System.Serializable]
  public class MultiLanguage {
    public string en;
    public string id;
    public string jp;
    public string def;

    public MultiLanguage() {
      en = string.Empty;
      id = string.Empty;
      jp = string.Empty;
      def = string.Empty;
    }
  }

  public int newsCount {
    get { return news.Count; }
  }

  public string GetUrl(int index, LanguageType type) {
    switch (type) {
      case LanguageType.en:
        if (string.IsNullOrEmpty(news[index].link_url.en)) {
          return news[index].link_url.def;
        }
        else {
          return news[index].link_url.en;
        }
      case LanguageType.id:
        if (string.IsNullOrEmpty(news[index].link_url.id)) {
          return news[index].link_url.def;
        }
        else {
          return news[index].link_url.id;
        }
      case LanguageType.jp:
        if (string.IsNullOrEmpty(news[index].link_url.jp)) {
          return news[index].link_url.def;
        }
        else {
          return news[index].link_url.jp;
        }
      case LanguageType.def:
        return news[index].link_url.def;
      default:
        return news[index].link_url.def;
    }
  }

  /// <summary>
  /// No fallback here: an empty language field is returned as is, even when def is set.
  /// </summary>
  public string GetImageUrl(int index, LanguageType type) {
    switch (type) {
      case LanguageType.en:
          return news[index].image_url.en;
      case LanguageType.id:
          return news[index].image_url.id;
      case LanguageType.jp:
          return news[index].image_url.jp;
      case LanguageType.def:
        return news[index].image_url.def;
      default:
        return news[index].image_url.def;
    }
  }

  /// <summary>
  /// Returns the entry's id field, not its list position.
  /// </summary>
  public int GetIndex (int i) {
    return news[i].id;
  }

  public int GetType(int i) {
    return news[i].type;
  }

  /// <summary>
  /// Private and not marked for serialization, so JsonUtility skips it. GetJson fills it on its
  /// first call after construction, and later calls log that same cached text.
  /// </summary>
  private string _json;
  public void GetJson() {
    if (string.IsNullOrEmpty(_json)) {
      _json = JsonUtility.ToJson(this);
    }

    Debug.Log(_json);
  }

  /// <summary>
  /// FromJsonOverwrite keeps this object and replaces only the fields present in the JSON, so the
  /// placeholder entry stays if the JSON has no news key.
  /// </summary>
  public void SetFromJson(string json) {
    JsonUtility.FromJsonOverwrite(json, this);
  }

  public NewsList() {
    news = new List<NewsData>();
    news.Add(new NewsData());
    _json = string.Empty;
  }
}
