/*
 * Visitor over cube member resolution results, with failed and successful cases.
 */
namespace ObmeDor.UI.Controllers {
	public interface ICubeMemberResolutionResultVisitor<out T> {
		T Visit(FailedCubeMemberResolutionResult result);
		T Visit(SuccessfulCubeMemberResolutionResult result);
	}
}
