using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Models.DataSource;

namespace GarmeFen.Portal.Helpers.Admin
{
    public class NewOrganizationDataServerFactoryProvider : INewOrganizationDataServerFactoryProvider
    {
        private readonly IEnumerable<INewOrganizationDataServerFactory> _factories;

        /// <summary>
        /// Initializes a new instance of the <see cref="NewOrganizationDataServerFactoryProvider"/> class.
        /// </summary>
        /// <param name="factories">The implementations of <see cref="INewOrganizationDataServerFactory"/>, which may or may not be available depending on license.</param>
        public NewOrganizationDataServerFactoryProvider(IEnumerable<INewOrganizationDataServerFactory> factories)
        {
            _factories = factories;
        }

        private static readonly NullNewOrganizationDataServerFactory NullFactory = new NullNewOrganizationDataServerFactory();

        /// <summary>
        /// Among licensed factories, those supporting a warehouse come first; when several tie, the
        /// earliest registered wins. When none is licensed, the null factory is returned.
        /// </summary>
        public INewOrganizationDataServerFactory Factory => _factories
            .Where(factory => factory.IsLicensed)
            .OrderByDescending(f => f.SupportsWarehouse)
            .FirstOrDefault() ?? NullFactory;
    }
}
