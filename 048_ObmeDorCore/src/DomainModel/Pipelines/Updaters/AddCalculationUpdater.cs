/*
 * Adds one or more calculation settings to a step's calculation transform. Before adding, it
 * renames each output so its database and display names clash neither with the step's schema
 * columns nor with earlier entries in the same batch. Both public methods feed the private Update.
 * Update finds the matching step in the pipeline state, renames, adds the settings, and then asks
 * the cascader to add the new output columns after that step.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Workers;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public class AddCalculationUpdater : IAddCalculationUpdater
{
    private readonly IAddColumnStepCascader addColumnStepCascader;
    private readonly IUniqueNameGenerator uniqueNameGenerator;

    public AddCalculationUpdater(IAddColumnStepCascader addColumnStepCascader, IUniqueNameGenerator uniqueNameGenerator)
    {
        this.addColumnStepCascader = addColumnStepCascader;
        this.uniqueNameGenerator = uniqueNameGenerator;
    }

    public void AddCalculation(IPipeline pipeline, IStep step, ICalculationSettings settings)
        => Update(pipeline, step, settings.ToEnumerable());

    public void AddCalculations(IPipeline pipeline, IStep step, IEnumerable<ICalculationSettings> settings)
        => Update(pipeline, step, settings.ToList());

    private void Update(IPipeline pipeline, IStep step, IReadOnlyList<ICalculationSettings> settings)
    {
        // First throws if the pipeline state holds no step with this id.
        var transformSettings = pipeline.State.Steps.First(s => s.Id == step.Id).CalculationTransformSettings;
        MakeColumnNamesUnique(step, settings);
        settings.ForEach(s => transformSettings.AddSettings(s));
        addColumnStepCascader.CascadeAddColumnsAfterStep(settings.Select(s => s.OutputColumnId).ToList(), step, pipeline);
    }

    private void MakeColumnNamesUnique(IStep step, IEnumerable<ICalculationSettings> settings)
    {
        var existingColumns = step.GetSchema().Columns;
        var existingDatabaseNames = existingColumns.Select(c => c.Name.Database.Value).ToList();
        var existingDisplayNames = existingColumns.Select(c => c.Name.Display.Value).ToList();
        settings.ForEach(s =>
        {
            s.Name = GetUniqueNames(s.Name, existingDatabaseNames, existingDisplayNames);
            // Recording each chosen name makes later items in the batch avoid it too: with a
            // schema column named Total and two calculations both asking for Total, the second is
            // checked against the first one's renamed value as well as the schema.
            existingDisplayNames.Add(s.Name.Display.Value);
            existingDatabaseNames.Add(s.Name.Database.Value);
        });
    }

    private IDatabaseObjectName GetUniqueNames(IDatabaseObjectName name, IReadOnlyList<string> existingDatabaseNames, IReadOnlyList<string> existingDisplayNames)
    {
        var databaseName = GetUniqueName(existingDatabaseNames, name.Database.Value);
        var displayName  = GetUniqueName(existingDisplayNames, name.Display.Value);
        // A separate database name is passed only when the two unique names differ.
        if (databaseName != displayName)
            return new DatabaseObjectName(new DisplayName(displayName), new DatabaseName(databaseName));
        return new DatabaseObjectName(new DisplayName(displayName));
    }

    private string GetUniqueName(IEnumerable<string> existingNames, string desiredName)
    {
        return uniqueNameGenerator.MakeUniqueWithSpaces(desiredName, existingNames);
    }
}
