/*
 * Immutable outcome of a connection test, with a result type, key and message.
 */
using ObmeDor.Core.Actions;

namespace ObmeDor.Core.Source;

public class TestConnectionResult {

	public TestConnectionResult(ActionResultType resultType, string key, string message) {
		ResultType = resultType;
		Key = key;
		Message = message;
	}

	public ActionResultType ResultType { get; }
	public string Key { get; }
	public string Message { get; }
	
}

public static class TestConnectionResultExtensions {

	public static bool WasSuccessful(this TestConnectionResult result) {
		// Any result type other than Failed counts as success.
		return result.ResultType != ActionResultType.Failed;
	}

}
