/// <summary>
/// The popups PopUpQueue shows; the number indexes its PopUps (the offer is 3).
/// </summary>
public enum PopUpType
{
    RateUs,
    FBLogin,
    DailyLogin,
    Offer
}
