/*
 * Converts a calculation status (valid, untested or one of three error kinds) to a type enum plus
 * an optional error message, and back.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
	[SingleInstance( As = new[] { typeof( ICalculationStatusConverter ) } )]
	public class CalculationStatusConverter : ReferenceTypeConverter<CalculationStatus, SCalculationStatus>, ICalculationStatusConverter
	{
		// Match picks the enum for each case, with errors refined by GetInvalidStatus.
		// ErrorMessage is the error's Message for errors and null otherwise.
		protected override SCalculationStatus ToSerializationModelWhenNotNull( CalculationStatus domainModel ) =>
			new()
			{
				Type = domainModel.Match(
					_ => SCalculationStatusType.Valid,
					_ => SCalculationStatusType.Untested,
					invalid => GetInvalidStatus( invalid )
				),
				ErrorMessage = domainModel.AsErrorOrNone().Select( e => e.Message ).OrNull()
			};

		// Error types rebuild their error from ErrorMessage, which is assumed present; for
		// example, DependencyError with message m becomes CalculationError.FromDependency(m). Any
		// other enum value throws ArgumentOutOfRangeException.
		protected override CalculationStatus ToDomainModelWhenNotNull( SCalculationStatus serializationModel ) =>
			serializationModel.Type switch
			{
				SCalculationStatusType.Valid => CalculationStatus.Valid,
				SCalculationStatusType.Untested => CalculationStatus.Untested,
				SCalculationStatusType.WarehouseError => CalculationError.FromWarehouse( serializationModel.ErrorMessage! ),
				SCalculationStatusType.DependencyError => CalculationError.FromDependency( serializationModel.ErrorMessage! ),
				SCalculationStatusType.UnknownError => CalculationError.FromUnhandledException( serializationModel.ErrorMessage! ),
				_ => throw new ArgumentOutOfRangeException( nameof( serializationModel.Type ), serializationModel.Type, null )
			};

		private static SCalculationStatusType GetInvalidStatus( ICalculationError invalid ) =>
			invalid.Match(
				warehouse => SCalculationStatusType.WarehouseError,
				dependency => SCalculationStatusType.DependencyError,
				unknown => SCalculationStatusType.UnknownError
			);
	}
}
