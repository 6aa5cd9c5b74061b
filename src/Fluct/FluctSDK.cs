/*
 * Exposes the SDK version as a const string, which C# copies into calling code at compile time.
 */
using System;

namespace Fluct
{
	public class FluctSDK
	{
		public const string Version = "5.0.4";
	}
}
