/*
 * Editor video ad source with id None over AdPlatformEditor, otherwise using the base class
 * defaults.
 */
using UnityEngine;

namespace VideoAd.Platform
{
	public class VideoAdSSPEditor : VideoAdSSP
	{
		public VideoAdSSPEditor() : base(SspId.None, new AdPlatformEditor())
		{
		}
	}
}
