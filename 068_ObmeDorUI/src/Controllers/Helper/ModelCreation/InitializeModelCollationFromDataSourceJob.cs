/*
 * Reads the collation of the configured data source through the collation provider. When one is
 * returned, its modeller form is stored as the model's LastKnownCollation; a null collation leaves
 * the model's existing value untouched.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class InitializeModelCollationFromDataSourceJob : InitializeModelCollationJob
    {
        private readonly IModel _model;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDataSourceCollationProvider _collationProvider;

        public InitializeModelCollationFromDataSourceJob(IModel model, IConfiguredDataSource dataSource, IDataSourceCollationProvider collationProvider)
        {
            _model = model;
            _dataSource = dataSource;
            _collationProvider = collationProvider;
        }

        /// <summary>
        /// Same value the InitializeModelCollationJob base already returns.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.AlwaysContinue;

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the assignment below run without returning to the calling
            // synchronization context.
            var collation = await _collationProvider.GetCollation(_dataSource, cancellationToken)
                                                    .ConfigureAwait(false);

            if (collation != null)
            {
                _model.LastKnownCollation = collation.ToModellerCollation();
            }
        }
    }
}
