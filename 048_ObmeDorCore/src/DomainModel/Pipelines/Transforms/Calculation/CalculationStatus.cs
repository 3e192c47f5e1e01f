/*
 * Marks a calculation as valid or untested; the CalculationError records derive from it too.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
	public abstract record CalculationStatus
	{
		/// <summary>
		/// Each access builds a new instance, but these compare equal.
		/// </summary>
		public static ValidStatus Valid => new();
		public static UntestedStatus Untested => new();

		public record ValidStatus : CalculationStatus;
		public record UntestedStatus : CalculationStatus;
	}
}
