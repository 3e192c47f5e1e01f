/*
 * Sets IsActive on the listed cube relationships in every pipeline of the model, and saves a
 * pipeline only when one of its relationships actually changed. Execute runs the work inside the
 * validation runner, and Revert does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
[PersistsChanges]
#pragma warning disable MA0048
public class ChangeActiveRelationshipsCommand(
    IReadOnlyModel model,
    IRepository repository,
    IValidationRunner validationRunner) : ICommand
{
    private readonly IReadOnlyModel _model = model;
    private readonly IRepository _repository = repository;
    private readonly IValidationRunner _validationRunner = validationRunner;

    public IEnumerable<RelationshipId> RelationshipIds { get; set; } = Enumerable.Empty<RelationshipId>();
    public bool IsActive { get; set; }

    public void Execute() =>
        _validationRunner.RunAndValidate(UpdateActiveRelationships);

    private void UpdateActiveRelationships() =>
        _model.AllPipelines
            .Where(p => p.CubeRelationships.Select(r => r.Id).Intersect(RelationshipIds).Any())
            .ForEach(p => {
                // Set when any relationship in this pipeline flips. For example, if both matched
                // relationships are already active and IsActive is true, it stays false and no
                // save happens.
                var shouldSaveFilterView = false;

                p.CubeRelationships
                    .Where(r => RelationshipIds.Contains(r.Id))
                    .ForEach(r => {
                        if(r.IsActive != IsActive)
                        {
                            r.IsActive = IsActive;
                            shouldSaveFilterView = true;
                        }
                    });

                if (shouldSaveFilterView)
                {
                    _repository.SaveOrCreate(p);
                }
            });
#pragma warning restore MA0048

    public void Revert() {}
}
