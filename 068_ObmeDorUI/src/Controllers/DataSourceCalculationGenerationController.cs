/*
 * Lists the source tables that a data source package can generate calculations for, as view models
 * for the TypeScript client. The controller holds no state beyond the generator and takes no lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Caching;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [Lock(LockType.None)]
    public class DataSourceCalculationGenerationController : Controller
    {
        private readonly IDataSourceCalculationGenerator generator;

        public DataSourceCalculationGenerationController(IDataSourceCalculationGenerator generator)
        {
            this.generator = generator;
        }

        public JsonNetResult<IEnumerable<SourceTableReferenceViewModel>> CalculationGenerationTargets(string dataSourcePackageId)
        {
            // The raw string is wrapped in DataSourcePackageId. Each table reference returned by
            // the generator becomes one SourceTableReferenceViewModel, in the same order.
            var packageId = new DataSourcePackageId(dataSourcePackageId);
            return JsonNetResult.Create(generator.CalculationGenerationTargets(packageId)
                .Select(id => new SourceTableReferenceViewModel(id)));
        }
    }
}
