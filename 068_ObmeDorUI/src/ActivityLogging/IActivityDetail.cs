/*
 * One key paired with a detail value that visitors can inspect.
 */
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.UI.ActivityLogging {
	public interface IActivityDetail {
		string Key { get; }
		IActivityDetailValue Value { get; }
	}
}
