/*
 * Turns a parameter into a ParameterSettingSummary by pairing its name, cast to string, with its
 * value.
 */
namespace ObmeDor.Core.DomainModel.Pipelines 
{
	using ObmeDor.CubeModel;
	using ObmeDor.Core.DomainModel.Pipelines.Results;
	using ObmeDor.Core.DomainModel.Pipelines;
	using ObmeDor.Core.DomainModel.Parameters;
	using ObmeDor.SummaryModel;

	/// <summary>
	/// Create an instance of <see cref="ParameterSettingSummary"/> from a parameter
	/// </summary>
	[Autofac.AttributeExtensions.SingleInstanceAttribute]
	public class ParameterSettingSummaryProvider
	{
		#region Methods

		public ParameterSettingSummary SummarizeSettings(IParameter parameter)
		{
			// The explicit string cast relies on a conversion defined for the parameter's name
			// type; a null parameter throws here.
			return new ParameterSettingSummary(
				(string)parameter.Name,
				parameter.Value
			);
		}

		#endregion
	}
}
