/// <summary>
/// Languages, named as the news feed's per-language fields; def is a feed's default.
/// </summary>
public enum LanguageType
{
    en,
    id,
    jp,
    def
}
