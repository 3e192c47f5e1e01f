/*
 * Judges whether a string can be converted to a given source data type by trying the conversion
 * through the injected converter and reporting only whether it succeeded.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.Core.DomainModel.Validation.Loader;
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

/// <summary>Default implementation of <see cref="ICanConvertSourceValueJudge"/>.</summary>
[SingleInstance ( As = new[] { typeof ( ICanConvertSourceValueJudge ) } )]
public class CanConvertSourceValueJudge : ICanConvertSourceValueJudge
{
	private readonly IInvariantStringToSourceDataTypeConverter Converter;


	public CanConvertSourceValueJudge ( IInvariantStringToSourceDataTypeConverter converter )
	{
		this.Converter = converter;
	}


	public bool CanConvertValue ( string value, ISourceDataType dataType )
	{
		try
		{
			// The converted value is discarded; any exception the converter throws, of whatever
			// kind, is read as "cannot convert" rather than propagated.
			this.Converter.ConvertValue ( dataType, value );
			return true;
		}
		catch ( Exception )
		{
			return false;
		}
	}
}
