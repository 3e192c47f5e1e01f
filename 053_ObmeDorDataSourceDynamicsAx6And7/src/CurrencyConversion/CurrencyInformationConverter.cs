/*
 * Maps the API's currency information object to the domain CurrencyInformation, as one shared
 * instance registered under ICurrencyInformationConverter.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.DataSource.DynamicsAx.Smart.CurrencyConversion;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.CurrencyConversion
{
    [SingleInstance(As = new[] { typeof(ICurrencyInformationConverter)})]
    public class CurrencyInformationConverter : ICurrencyInformationConverter
    {
        public CurrencyInformation FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.CurrencyInformation serializationModel)
        {
            // The rate type is copied unchanged, so a null rate type stays null until the
            // parameter initializer gives it a default.
            return new CurrencyInformation(serializationModel.RateType, serializationModel.CurrencyCode.Safe(code => new AxCurrencyCode(code)));
        }
    }
}
