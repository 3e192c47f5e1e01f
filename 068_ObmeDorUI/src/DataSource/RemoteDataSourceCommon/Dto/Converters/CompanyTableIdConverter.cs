/*
 * Converts company-qualified table ids in both directions between the domain schema and the
 * process API DTO. The table part is delegated to the injected ITableIdConverter. The company part
 * is wrapped in CompanyValue on the way in and cast to string on the way out. The converter holds
 * only that injected converter, so one shared instance serves every caller.
 */
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    [SingleInstance(As = new[] { typeof(ICompanyTableIdConverter) })]
    public class CompanyTableIdConverter : ICompanyTableIdConverter
    {
        public CompanyTableIdConverter(ITableIdConverter tableIdConverter)
        {
            _tableIdConverter = tableIdConverter;
        }

        public CompanyTableId FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.CompanyTableId companyTable)
        {
            return new CompanyTableId(_tableIdConverter.FromSerializationModel(companyTable.TableId), 
                new CompanyValue(companyTable.Company));
        }

        public Pelvazo.DataSourceProcess.Api.Dto.CompanyTableId ToSerializationModel(CompanyTableId companyTable)
        {
            return new Pelvazo.DataSourceProcess.Api.Dto.CompanyTableId
            {
                Company = (string)companyTable.Company,
                TableId = _tableIdConverter.ToSerializationModel(companyTable.TableId)
            };
        }

        readonly ITableIdConverter _tableIdConverter;
    }
}
