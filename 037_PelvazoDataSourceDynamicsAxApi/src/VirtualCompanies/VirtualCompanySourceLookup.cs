// The name of the virtual-company column a source lookup adds for a table collection (written from its
// caller, 050's DynamicsAxCompanyMappingProvider; the lookup's target column carries this name).
using Pelvazo.DataSource.DynamicsAx.Api.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.VirtualCompanies
{
    public static class VirtualCompanySourceLookup
    {
        public static string CreateColumnName(string tableCollectionName) =>
            $"{AxSchema.VirtualDataAreaList.Columns.VirtualCompanyId} ({tableCollectionName})";
    }
}
