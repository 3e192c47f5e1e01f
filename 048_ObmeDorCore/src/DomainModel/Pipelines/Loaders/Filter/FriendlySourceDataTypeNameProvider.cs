/*
 * Produces a display name for a source data type. It calls the data type's Match with one handler
 * per case, and each handler ignores its argument and returns a fixed name constant.
 */
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.Core.DomainModel.Validation.Loader;
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

/// <summary>Default implementation of <see cref="IFriendlySourceDataTypeNameProvider"/>.</summary>
[SingleInstance ( As = new[] { typeof ( IFriendlySourceDataTypeNameProvider ) } )]
public class FriendlySourceDataTypeNameProvider : IFriendlySourceDataTypeNameProvider
{
	/// <inheritdoc cref="IFriendlySourceDataTypeNameProvider.GenerateDataTypeName"/>
	public string GenerateDataTypeName ( ISourceDataType dataType )
	{
		// The eleven handlers are bound by position, so their order must follow the order of
		// Match's parameters. Swapping two lines would compile but silently swap the names shown
		// for those types.
		return dataType.Match
		(
			_ => FriendlySourceDataTypeNames.Text,
			_ => FriendlySourceDataTypeNames.DateTime,
			_ => FriendlySourceDataTypeNames.Date,
			_ => FriendlySourceDataTypeNames.Binary,
			_ => FriendlySourceDataTypeNames.Boolean,
			_ => FriendlySourceDataTypeNames.Guid,
			_ => FriendlySourceDataTypeNames.Float,
			_ => FriendlySourceDataTypeNames.Double,
			_ => FriendlySourceDataTypeNames.Decimal,
			_ => FriendlySourceDataTypeNames.Integer,
			_ => FriendlySourceDataTypeNames.Long
		);
	}
}
