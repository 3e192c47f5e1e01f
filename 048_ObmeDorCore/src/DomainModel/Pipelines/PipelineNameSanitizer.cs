/*
 * Produces a pipeline name whose display text and database name are each trimmed to the maximum
 * pipeline name length and made unique within the model. The display name is checked against data
 * source names and against the default-culture display names of all pipelines. The database name
 * is checked only against the derived database names of all pipelines. When a model server is
 * connected, the database name first passes through that warehouse's own pipeline name checker, so
 * the characters it keeps can depend on the target warehouse.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Source;

using GarmeFen.Core.Localization;
namespace ObmeDor.Core.DomainModel.Pipelines
{
    internal class PipelineNameSanitizer : IPipelineNameSanitizer
    {
        private IReadOnlyModel _model;
        private IModelConnectionProvider _modelConnectionProvider;
        private IUniqueNameGenerator _uniqueNameGenerator;
        
        private readonly INameChecker _nameLengthChecker;

        public PipelineNameSanitizer(
            IReadOnlyModel model,
            IModelConnectionProvider modelConnectionProvider,
            IUniqueNameGenerator uniqueNameGenerator)
        {
            this._model = model;
            this._modelConnectionProvider = modelConnectionProvider;
            this._uniqueNameGenerator = uniqueNameGenerator;

            // Built once per sanitizer and used by both the display and the database paths, so
            // both are limited to MaxPipelineNameLength.
            this._nameLengthChecker = new NameLengthChecker(MaxDefaultLengths.MaxPipelineNameLength);
        }

        public IPipelineName CreateSanitizedDatabaseObjectName(IPipelineName name)
        {
            var uniqueDisplayName = this.GetUniquePipelineDisplayName(name.Display, this.OccupiedNamesForModel());

            var uniqueDatabaseName = this.GetValidAndUniquePipelineDatabaseName(new DatabaseName(name.Database.Value));
            
            // When both results come out identical, the single-argument PipelineName is used and
            // no separate database name is passed; otherwise both are kept.
            if (uniqueDatabaseName.Value == uniqueDisplayName.DefaultCultureValue)
            {
                return new PipelineName(uniqueDisplayName);
            }

            return new PipelineName(uniqueDisplayName, uniqueDatabaseName);
        }

        private DatabaseName GetValidAndUniquePipelineDatabaseName(DatabaseName tableName)
        {
            var sanitizedName = tableName.Value;
            
            // With no model server, the incoming text skips warehouse-specific cleaning and only
            // gets length trimming and the uniqueness step.
            if (this._modelConnectionProvider.ModelServer != null)
            {
                sanitizedName = this._modelConnectionProvider.ModelServer.Warehouse.NameCheckerFactory
                                                                                  .CreatePipelineNameChecker()
                                                                                  .GetValidName(tableName.Value);
            }
            return new DatabaseName(
                this._uniqueNameGenerator.MakeUniqueWithSpaces(
                    this._nameLengthChecker.GetValidName(sanitizedName),
                    this._model.AllPipelines.Select(p => p.DerivedPipelineName.Database.Value),
                    MaxDefaultLengths.MaxPipelineNameLength));
        }

        private LocalizableString GetUniquePipelineDisplayName(LocalizableString pipelineName, IEnumerable<string> occupiedNames)
        {
            return new LocalizableString(
                this._uniqueNameGenerator.MakeUniqueWithSpaces(
                    this._nameLengthChecker.GetValidName(pipelineName.DefaultCultureValue), 
                    occupiedNames, 
                    MaxDefaultLengths.MaxPipelineNameLength));
        }
        
        private IEnumerable<string> OccupiedNamesForModel()
        {
            return this._model.DataSources.Select(ds => ds.Name)
                              .Concat(this._model.AllPipelines.Select(p=>p.Name.Display.DefaultCultureValue));
        }
    }
}
