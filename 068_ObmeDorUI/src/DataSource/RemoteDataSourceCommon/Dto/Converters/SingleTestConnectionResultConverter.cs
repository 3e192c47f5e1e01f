/*
 * Maps a received test connection result onto the local TestConnectionResult by switching on its
 * result type.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using System;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Schema;
using Pelvazo.Utilities;
using TestConnectionResult = ObmeDor.DataSource.TestConnection.TestConnectionResult;

[SingleInstance(As = new[] { typeof(ISingleTestConnectionResultConverter) })]
public class SingleTestConnectionResultConverter : ISingleTestConnectionResultConverter
{
    public TestConnectionResult FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.TestConnectionResult connectionResult)
    {
        // Failed and Warning keep the DTO's message and Success discards it. A result type outside
        // these three reaches the default branch and throws NotImplementedException instead of
        // producing a result.
        switch (connectionResult.ResultType)
        {
            case TestConnectionResultType.Failed:
                return TestConnectionResult.Failed(connectionResult.Message);
            case TestConnectionResultType.Success:
                return TestConnectionResult.Success();
            case TestConnectionResultType.Warning:
                return TestConnectionResult.Warning(connectionResult.Message);
            default:
                throw new NotImplementedException();
        }
    }
}
