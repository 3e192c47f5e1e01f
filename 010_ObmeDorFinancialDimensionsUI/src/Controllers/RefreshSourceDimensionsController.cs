/*
 * Asks the validating provider to refresh the source dimensions of the requested type for the
 * injected data source. The view-state message sender is passed along so that the chosen provider
 * can prompt the client during the refresh.
 */
using ObmeDor.Core.Source;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using System.Web.Mvc;

namespace ObmeDor.FinancialDimensionsUI.Controllers
{
    [Lock(LockType.ModelUpdating)]
    [ResourceController]
    public class RefreshSourceDimensionsController : Controller
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IValidatingSourceDimensionsProvider _sourceDimensionsProvider;
        private readonly IViewStateMessageSender _messageSender;


        public RefreshSourceDimensionsController(IConfiguredDataSource dataSource,
            IValidatingSourceDimensionsProvider sourceDimensionsProvider, IViewStateMessageSender messageSender)
        {
            _dataSource = dataSource;
            _sourceDimensionsProvider = sourceDimensionsProvider;
            _messageSender = messageSender;
        }

        public void RefreshSourceDimensions(string sourceDimensionType)
        {
            // Provider lookup happens inside this call, and nothing here catches its errors. An
            // unknown package or dimension type therefore escapes as ArgumentOutOfRangeException.
            _sourceDimensionsProvider.RefreshSourceDimensions(_dataSource, _messageSender, sourceDimensionType);
        }
    }
}
