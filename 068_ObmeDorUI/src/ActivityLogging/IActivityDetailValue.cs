/*
 * Visitor pattern: Accept dispatches a detail value to the Visit overload for simple, complex or
 * grouped values.
 */
namespace ObmeDor.UI.ActivityLogging {
	public interface IActivityDetailValue {
		T Accept<T>(IActivityDetailValueVisitor<T> visitor);
	}

	public interface IActivityDetailValueVisitor<out T> {
		T Visit(SimpleActivityDetailValue value);
		T Visit(ComplexActivityDetailValue value);
		T Visit(ActivityDetailValueGroup value);
	}
	
}
