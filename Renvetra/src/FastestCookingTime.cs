/// <summary>
/// The dish that finishes first on the stoves (Kitchen.CheckEarliestCookingTime). Times are in
/// seconds; EarliestStartTime is that stove's start.
/// </summary>
public class FastestCookingTime
{
    public int RecipeId;
    public int CookingTime;
    public bool IsCooking;
    public int EarliestStartTime;
}
