/*
 * Sets the user-disabled flag on the data source matching DataSourceId and saves it through the
 * repository, inside the validation runner.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.DataSource;

[UsedInTypeScript]
[PersistsChanges]
public class SetUserDisabledOnDataSourceCommand : ICommand
{
  private readonly IReadOnlyModel model;
  private readonly IRepository repository;
  private readonly IValidationRunner validationRunner;

  public SetUserDisabledOnDataSourceCommand(IReadOnlyModel model, IRepository repository, IValidationRunner validationRunner)
  {
    this.model = model;
    this.repository = repository;
    this.validationRunner = validationRunner;
  }

  /// <summary>
  /// Must be set before Execute; although it is declared non-null, it starts as null.
  /// </summary>
  public DomainObjectId DataSourceId { get; set; } = null!;

  public bool UserDisabled { get; set; }

  public void Execute() => validationRunner.RunAndValidate(SetUserDisabled);

  /// <summary>
  /// Every data source with this id is updated and saved. If none matches, nothing changes and no
  /// error is raised.
  /// </summary>
  private void SetUserDisabled() =>
    model.DataSources.Where(d => d.Id == DataSourceId).ForEach(d =>
    {
      d.UserDisabled = UserDisabled;
      repository.SaveOrCreate(d, 0);
    });

  public void Revert() => throw new NotImplementedException();
}
