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
