/*
 * Deletes the given data sources after first handling what depends on them. Either the dependents
 * are collected and deleted, or additional data sources are re-parented to the model. The data
 * sources themselves are then deleted through the repository, all inside the validation runner,
 * and Revert does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper.Dependencies;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
[PersistsChanges]
public class DeleteDataSourceCommand : ICommand
{
  private readonly IReadOnlyModel model;
  private readonly IRepository repository;
  private readonly IValidationRunner validationRunner;
  private readonly IDataSourceDependentsForDeletionProvider dependentsForDeletionProvider;
  private readonly IDependentObjectsDeleter dependentObjectsDeleter;
  private readonly IAdditionalDataSourceParenter additionalDataSourceParenter;

  public DeleteDataSourceCommand(IReadOnlyModel model,
                                 IRepository repository,
                                 IValidationRunner validationRunner,
                                 IDataSourceDependentsForDeletionProvider dependentsForDeletionProvider,
                                 IDependentObjectsDeleter dependentObjectsDeleter,
                                 IAdditionalDataSourceParenter additionalDataSourceParenter)
  {
    this.model = model;
    this.repository = repository;
    this.validationRunner = validationRunner;
    this.dependentsForDeletionProvider = dependentsForDeletionProvider;
    this.dependentObjectsDeleter = dependentObjectsDeleter;
    this.additionalDataSourceParenter = additionalDataSourceParenter;
  }

  /// <summary>
  /// Must be set before Execute. It is enumerated several times, once per data source in the final
  /// filter, so a lazily evaluated sequence would be re-run each time.
  /// </summary>
  public IEnumerable<DomainObjectId>? DataSourceIds { get; set; }

  public bool DeleteDependents { get; set; }

  public void Execute() => validationRunner.RunAndValidate(ExecuteWithValidation);

  public void Revert()
  {
  }

  private void ExecuteWithValidation()
  {
    // The two branches are exclusive: with DeleteDependents false, dependents are left in place
    // and only the re-parenting happens.
    if (DeleteDependents)
    {
      var dependents = dependentsForDeletionProvider.GetDependentsForDeletion(DataSourceIds!.ToArray());

      dependentObjectsDeleter.DeleteDependentObjects(dependents);
    }
    else
      additionalDataSourceParenter.ParentAdditionalDataSourcesToModel(DataSourceIds!);

    // Ids with no matching data source are ignored, and each match is deleted only after the
    // dependent handling above has finished.
    model.DataSources.Where(p => DataSourceIds!.Contains(p.Id)).ForEach(repository.Delete);
  }
}
