/*
 * Maps company table ids to source table ids with Encode, and source table ids back to company
 * table ids with Decode.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.DomainModel.Source;

public interface ICompanySourceTableIdEncoder
{
    CompanyTableId Decode( SourceTableId sourceTableId );
    SourceTableId Encode( CompanyTableId companyTableId );
}
