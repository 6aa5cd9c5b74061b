/*
 * Declares HttpConnectionStageMission, a HttpConnectionScriptBase subclass with no members of its
 * own.
 */
namespace StageMission {
	public class HttpConnectionStageMission : HttpConnectionScriptBase {
		
	}
}
