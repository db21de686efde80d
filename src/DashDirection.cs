/// <summary>
/// Which way a dash goes from its target: toward it, or backward away from it.
/// </summary>
public enum DashDirection
{
    DashDirectionForward,
    DashDirectionBackward
}
