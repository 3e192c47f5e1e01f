/*
 * Copies date-dimension settings from a CubeXpress migration source into every date pipeline of
 * the model, then stores the source time zone on the model resource. For each pipeline,
 * ImportDateSettings calls CopyDateSettings, which sets the date range and format and then hands
 * off to ImportCalendars. ImportCalendars first deletes existing calendars whose names clash with
 * incoming ones, then converts each incoming regular or fiscal hierarchy and adds it. Each added
 * calendar is cascaded through the pipeline together with the pipeline's staging column ids. The
 * time zone is written once, after all pipelines are done.
 */
using System;
using System.Collections.Generic;
using NodaTime;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using ObmeDor.Core.Date;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.MigrationAssistant.CubeSettings;
using CxCalendarHierarchy = ObmeDor.MigrationAssistant.CubeXpress.CalendarHierarchy;
using CxConventionalCalendarHierarchy = ObmeDor.MigrationAssistant.CubeXpress.ConventionalCalendarHierarchy;
using CxRegularCalendarHierarchy = ObmeDor.MigrationAssistant.CubeXpress.RegularCalendarHierarchy;
using CxFiscalCalendarHierarchy = ObmeDor.MigrationAssistant.CubeXpress.FiscalCalendarHierarchy;

namespace ObmeDor.UI.Helper.CxMigration
{
    class CxDateSettingsImporter : ICxDateSettingsImporter
    {
        private readonly IModelResource modelResource;

        private readonly IReadOnlyModel model;

        private readonly IDatePipelinesProvider datePipelinesProvider;

        private readonly ICalendarChangesCascader calendarChangesCascader;

        private readonly IDeleteCalendarsUpdater deleteCalendarsUpdater;

        private readonly IResourceRepository resourceRepository;


        public CxDateSettingsImporter(IModelResource modelResource, IReadOnlyModel model, IDatePipelinesProvider datePipelinesProvider,
                                      ICalendarChangesCascader calendarChangesCascader,
                                      IDeleteCalendarsUpdater deleteCalendarsUpdater,
                                      IResourceRepository resourceRepository)
        {
            this.modelResource          = modelResource;
            this.model                  = model;
            this.datePipelinesProvider  = datePipelinesProvider;
            this.calendarChangesCascader= calendarChangesCascader;
            this.deleteCalendarsUpdater = deleteCalendarsUpdater;
            this.resourceRepository     = resourceRepository;
        }

        /// <summary>
        /// The same source settings are applied to every pipeline, so each date pipeline ends up
        /// with identical range, format and calendars. The time zone is model-wide and is written
        /// once, after the loop.
        /// </summary>
        public void ImportDateSettings(DateDimensionSettingsInformation cxDateSettings)
        {
            foreach (var datePipeline in datePipelinesProvider.GetDatePipelines(model))
            {
                CopyDateSettings(datePipeline, cxDateSettings, calendarChangesCascader);
            }

            ImportModelTimezone(cxDateSettings);
        }

        /// <summary>
        /// A null TimeZoneId leaves the model's current time zone as it is and saves nothing.
        /// Otherwise the resource is saved with ResourceRevision.Amend right after the zone is set.
        /// </summary>
        private void ImportModelTimezone(DateDimensionSettingsInformation cxDateSettings)
        {
            if (cxDateSettings.TimeZoneId != null)
            {
                modelResource.Data.TimeZoneId = new BclTimeZoneId(cxDateSettings.TimeZoneId);
                resourceRepository.SaveOrCreate(modelResource.Resource(), ResourceRevision.Amend);
            }
        }

        /// <summary>
        /// The settings object is changed in place through the pipeline's loader, so calendars
        /// added later land in the same settings that carry the new range and format.
        /// </summary>
        private void CopyDateSettings(IPipeline<IFromDateSettingsLoader> datePipeline,
                                      DateDimensionSettingsInformation cxDateSettings,
                                      ICalendarChangesCascader update)
        {
            var dateSettings = datePipeline.Loader.DateSettings;

            dateSettings.FirstDay        = ConvertToLocalDate(cxDateSettings.FirstCalendarDay);
            dateSettings.LastDay         = ConvertToLocalDate(cxDateSettings.LastCalendarDay);
            dateSettings.DateFormatString = cxDateSettings.DateMemberFormat;

            ImportCalendars(datePipeline, cxDateSettings, update, dateSettings);
        }

        /// <summary>
        /// Only year, month and day are kept, and DateTimeKind is ignored; a value at day 15, 23:30
        /// becomes day 15 with no shift to another zone.
        /// </summary>
        private static LocalDate ConvertToLocalDate(DateTime dateTime) => new LocalDate(dateTime.Year, dateTime.Month, dateTime.Day);

        /// <summary>
        /// The incoming list is built again for each pipeline, so every pipeline gets its own
        /// calendar objects.
        /// </summary>
        private void ImportCalendars(IPipeline<IFromDateSettingsLoader> datePipeline,
                                     DateDimensionSettingsInformation cxDateSettings,
                                     ICalendarChangesCascader update,
                                     DateSettings dateSettings)
        {
            var calendarsToImport = GetCalendarsToImport(cxDateSettings);

            // Removal runs before any add, so an incoming calendar replaces an existing one of the
            // same name instead of sitting beside it.
            RemoveExistingCalendarsWithClashingNames(datePipeline, calendarsToImport, dateSettings);

            foreach (var calendarToImport in calendarsToImport)
            {
                // Each hierarchy is checked against the regular type and then the fiscal type, and
                // each match is converted to a new modeller calendar and added.
                calendarToImport.IfIs<CxRegularCalendarHierarchy>(c =>
                {
                    var calendar = CxToModellerCalendarConverter.CreateRegularCalendar(c);
                    AddCalendar(datePipeline, update, dateSettings, calendar);
                });

                calendarToImport.IfIs<CxFiscalCalendarHierarchy>(c =>
                {
                    var calendar = CxToModellerCalendarConverter.CreateFiscalCalendar(c);
                    AddCalendar(datePipeline, update, dateSettings, calendar);
                });
            }
        }

        /// <summary>
        /// The hierarchy is added to the settings before Update runs, so the cascader receives an
        /// id that is already present in the pipeline's settings.
        /// </summary>
        private static void AddCalendar(IPipeline<IFromDateSettingsLoader> datePipeline,
                                        ICalendarChangesCascader update,
                                        DateSettings dateSettings, CalendarHierarchy cal)
        {
            // The staging column ids are read fresh on each call, so the list reflects the staging
            // schema as it stands after any earlier calendar was cascaded.
            IReadOnlyList<ColumnId> pipelineStagingColumns =
                datePipeline.Loader.StagingSchema.Columns.Select(c => c.Id).ToList();

            dateSettings.AddCalendarHierarchy(cal);
            update.Update(datePipeline, cal.Id, pipelineStagingColumns);
        }

        /// <summary>
        /// Names are compared with OrdinalIgnoreCase, so an existing "Fiscal" is deleted when
        /// "FISCAL" is being imported. ToArray collects the ids before DeleteCalendars runs, so the
        /// lazy query is not still reading the settings while they change.
        /// </summary>
        private void RemoveExistingCalendarsWithClashingNames(IPipeline datePipeline,
                                                              IEnumerable<CxCalendarHierarchy> calendarsToImport,
                                                              DateSettings dateSettings)
        {
            var calendarNames = calendarsToImport.Select(c => c.CalendarName).ToHashSet(StringComparer.OrdinalIgnoreCase);

            var existingCalendars = dateSettings.CalendarHierarchies.Where(c => calendarNames.Contains(c.CalendarName));

            deleteCalendarsUpdater.DeleteCalendars(existingCalendars.Select(c => c.Id).ToArray(), datePipeline);
        }

        /// <summary>
        /// Only conventional hierarchies are kept, and the source order is preserved.
        /// </summary>
        private static List<CxCalendarHierarchy> GetCalendarsToImport(DateDimensionSettingsInformation cxDateSettings)
        {
            var availableCalendars = cxDateSettings.CalendarHierarchies.Where(h => h is CxConventionalCalendarHierarchy);
            var calendarsToImport = availableCalendars.ToList();
            return calendarsToImport;
        }
    }
}
