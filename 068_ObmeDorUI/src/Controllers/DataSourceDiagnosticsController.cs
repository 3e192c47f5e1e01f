/*
 * Serves the configured data source's most recent diagnostics as JSON, mapping each one to a
 * DiagnosticViewModel.
 */
using System.Linq;
using System.Collections.Generic;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers {
    [ResourceController]
    [TypeScriptService]
    [Lock]
    public class DataSourceDiagnosticsController : Controller {
        readonly IConfiguredDataSource _dataSource;

        public DataSourceDiagnosticsController(IConfiguredDataSource dataSource) {
            _dataSource = dataSource;
        }

        public JsonNetResult<IEnumerable<DiagnosticViewModel>> Diagnostics() {
            // Select is deferred, so LastKnownDiagnostics is read whenever the sequence is
            // enumerated, not at this line.
            return JsonNetResult.Create(_dataSource.LastKnownDiagnostics.Select(d=>new DiagnosticViewModel(d)));
        }
    }
}
