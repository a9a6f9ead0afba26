/// <summary>
/// A page that holds ads of the ad SDK: a banner page, a reward page or both.
/// </summary>
public interface ICSJAdPage
{
}
