/*
 * Declares a one-way conversion from a read-only list of named transfer test results into a single
 * domain ITestConnectionResult. The alias makes TestConnectionResult mean the transfer type.
 */
using System.Collections.Generic;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.TestConnection;
using TestConnectionResult = Pelvazo.DataSourceProcess.Api.Dto.TestConnectionResult;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ITestConnectionResultConverter {
    ITestConnectionResult FromSerializationModel(IReadOnlyList<KeyValuePair<string, TestConnectionResult>> connectionResult);
}
