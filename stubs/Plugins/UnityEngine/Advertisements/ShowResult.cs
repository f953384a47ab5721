// Part of the Unity Ads stand-in (moved from the first commit unchanged): the result of a shown ad.
namespace UnityEngine.Advertisements
{
  public enum ShowResult
  {
    /// <summary>
    /// Failed is first, so it is the default zero value of the enum.
    /// </summary>
    Failed,
    Skipped,
    Finished
  }
}
