// Stand-in for UnityEngine.Advertisements.ShowOptions (Unity Ads 1.x): how an ad is shown and who hears the result.
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}
}
