/*
 * Sets a property on a process configuration, looked up in the model by ProcessConfigurationId,
 * through a view model that wraps it with the schedule factories and a clock. Execute and Revert
 * both run inside the validation runner. After a schedule property is set, Execute stamps the
 * configuration's LastModified with the current UTC time; Revert does not touch LastModified.
 */
using System;
using System.Linq;
using NodaTime;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Models.ModelProcess;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class ProcessConfigurationSetPropertyCommand : SetPropertyCommand<ProcessConfigurationViewModel>
    {
        private readonly IValidationRunner _validationRunner;
        private readonly DailyScheduleFactory _dailyScheduleFactory;
        private readonly IntervalScheduleFactory _intervalScheduleFactory;
        private readonly IClock _clock;
        private readonly IReadOnlyModel _model;

        public Guid ProcessConfigurationId { get; set; }

        public ProcessConfigurationSetPropertyCommand(IModel model, IValidationRunner validationRunner,
            IPelvazoPropertyBinder propertyBinder, DailyScheduleFactory dailyScheduleFactory,
            IntervalScheduleFactory intervalScheduleFactory, IClock clock)
            : base(propertyBinder)
        {
            _validationRunner = validationRunner;
            _dailyScheduleFactory = dailyScheduleFactory;
            _intervalScheduleFactory = intervalScheduleFactory;
            _clock = clock;
            _model = model;
        }

        /// <summary>
        /// Each read of Target builds a new view model over the configuration currently in the
        /// model, so no wrapper is cached between Execute and Revert.
        /// </summary>
        protected override ProcessConfigurationViewModel Target =>
            new(ProcessConfiguration(), _dailyScheduleFactory, _intervalScheduleFactory,
                _clock);

        private ProcessConfiguration ProcessConfiguration()
        {
            // Single throws when no configuration, or more than one, has the ID, so
            // ProcessConfigurationId must be set before Execute or Revert.
            return _model.ProcessConfigurations.Single(p => p.Id == ProcessConfigurationId);
        }

        public override void Execute()
        {
            _validationRunner.RunAndValidate(() =>
            {
                base.Execute();
                // A name such as "Schedule.X", or exactly "ScheduleKind", counts as a schedule
                // change; any other property name leaves LastModified unchanged.
                if (PropertyName.StartsWith("Schedule.") || PropertyName == "ScheduleKind")
                {
                    ProcessConfiguration().LastModified =
                        Instant.FromDateTimeUtc(DateTime.UtcNow);
                }
            });
        }

        public override void Revert()
        {
            _validationRunner.RunAndValidate(() => { base.Revert(); });
        }
    }
}
