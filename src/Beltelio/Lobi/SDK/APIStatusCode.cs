/*
 * Result codes for SDK calls: zero for success, the 100 range for failures.
 */
namespace Beltelio.Lobi.SDK {
	public enum APIStatusCode {
		Success = 0,
		NetworkError = 100,
		ResponseError = 101,
		FatalError = 102,
	}
}
