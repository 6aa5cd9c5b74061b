/*
 * Defines the ssp_branch key name and a defaults dictionary keyed by that constant, which
 * RemoteConfig passes to FirebaseRemoteConfig.SetDefaults before its first fetch.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NeighFirebase
{
	public class RemoteConfigParams
	{
		/// <summary>
		/// aosとiosでサーバーから受け取る値を切り替える
		/// </summary>
		public static readonly string REMOTE_CONFIG_PROPERTYNAME_SSP_BRANCH = "ssp_branch";

		/// <summary>
		/// サーバーから値が取得できなかった際に使われる初期値を格納.
		/// </summary>
		public static readonly Dictionary<string, object> localDefaultParamsDictionary = new Dictionary<string, object>
		{
			{REMOTE_CONFIG_PROPERTYNAME_SSP_BRANCH, "ssp_branch_local_default"},
		};
		
	}
}
