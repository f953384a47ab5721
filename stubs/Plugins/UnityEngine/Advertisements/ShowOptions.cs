// Stand-in for Unity Ads' ShowOptions: what Advertisement.Show calls back with the result.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
