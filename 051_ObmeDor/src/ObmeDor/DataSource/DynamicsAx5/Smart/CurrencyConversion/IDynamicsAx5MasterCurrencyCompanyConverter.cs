/*
 * Declares the mapping from the AX 5 master currency company DTO to the MasterCurrencyCompany
 * model.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.DataSource.DynamicsAx.Smart.CurrencyConversion;
using Pelvazo.Utilities;


namespace ObmeDor.DataSource.DynamicsAx5.Smart.CurrencyConversion
{
    /// <summary>
    /// What DynamicsAx5MasterCurrencyCompanyConverter offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx5MasterCurrencyCompanyConverter
    {
        /// <summary>
        /// DynamicsAx5MasterCurrencyCompanyProvider calls it only with a non-null DTO.
        /// </summary>
        MasterCurrencyCompany FromSerializationModel(DynamicsAx5MasterCurrencyCompany masterCurrencyCompany);
    }
}
