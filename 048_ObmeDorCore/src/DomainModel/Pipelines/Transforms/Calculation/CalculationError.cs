/*
 * Defines the error outcomes of a calculation as kinds of CalculationStatus, each carrying a
 * message; the factory methods return the base type so callers don't depend on the nested kinds.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
	public abstract record CalculationError( string Message ) : CalculationStatus, ICalculationError
	{
		public static CalculationError FromWarehouse( string message ) => new WarehouseError( message );
		public static CalculationError FromDependency( string message ) => new DependencyError( message );
		/// <summary>
		/// Keeps only the message text, not the exception.
		/// </summary>
		public static CalculationError FromUnhandledException( string message ) => new UnexpectedError( message );

		/// <summary>
		/// Record equality includes the runtime type, so different kinds with equal messages
		/// differ.
		/// </summary>
		public record WarehouseError( string Message ) : CalculationError( Message );
		public record DependencyError( string Message ) : CalculationError( Message );
		public record UnexpectedError( string Message ) : CalculationError( Message );
	}
}
