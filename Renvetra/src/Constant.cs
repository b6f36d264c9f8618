/// <summary>
/// Game-wide constants. The storage key is a placeholder until a real one is issued.
/// </summary>
public class Constant
{
    public const string KEY = "PLACEHOLDER_32_BYTE_STORAGE_KEY_";
    public const int IV_LENGTH = 32;

    /// <summary>
    /// Extra drops for a win with 1, 2 or 3 stars.
    /// </summary>
    public static readonly int[] STAR = { 0, 1, 2 };

    public const int INIT_DIAMOND = 10;
    public const int LEVEL_UP_DIAMOND = 5;
    public const int TOWER_CHANCE_PRICE = 10;

    public enum ChatType
    {
        Npc,
        Player,
        Fairy
    }
}
