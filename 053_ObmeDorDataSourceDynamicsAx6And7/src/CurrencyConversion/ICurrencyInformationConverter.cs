/*
 * Declares the mapping from the API's CurrencyInformation serialization model to this namespace's
 * CurrencyInformation type.
 */
using Pelvazo.DataSource.DynamicsAx.Api.Dto;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.CurrencyConversion
{
    public interface ICurrencyInformationConverter
    {
        CurrencyInformation FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.CurrencyInformation serializationModel);
    }
}
