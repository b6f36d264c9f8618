/// <summary>
/// Where a start-up popup stands: waiting for its check, not to be shown, or to be shown now.
/// </summary>
public enum WaitingStatus
{
    Waiting,
    Disable,
    Showing
}
