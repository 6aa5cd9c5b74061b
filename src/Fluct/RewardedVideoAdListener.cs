/*
 * Defines event arguments for rewarded video events. The base type carries the group and unit
 * identifiers, and the error type adds an error code string. All values are set in the
 * constructors and cannot be changed afterwards.
 */
using System;

namespace Fluct
{
	public class RewardedVideoEventArgs : EventArgs
	{
		public RewardedVideoEventArgs (string groupId, string unitId)
		{
			GroupId = groupId;
			UnitId = unitId;
		}

		public string GroupId { get; private set; }
		public string UnitId { get; private set; }
	}

	public class RewardedVideoErrorEventArgs : RewardedVideoEventArgs
	{
		public RewardedVideoErrorEventArgs (string groupId, string unitId, string errorCode) : base (groupId, unitId)
		{
			ErrorCode = errorCode;
		}

		public string ErrorCode { get; private set; }
	}
}
