/*
 * Contract that supplies extra query parameters for a given REST endpoint, as a read-only list.
 */
using System.Collections.Generic;

using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
	public interface IEndpointAdditionalParameterProvider
	{
		IReadOnlyList<RestQueryParameter> GetAdditionalParameters(IRestEndpoint endpoint);
	}
}
