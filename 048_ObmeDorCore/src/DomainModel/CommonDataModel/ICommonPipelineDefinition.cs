/*
 * Describes a common pipeline definition by a localizable name, a Guid identity and a read-only,
 * ordered list of columns.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Localization;

namespace ObmeDor.Core.DomainModel.CommonDataModel;

public interface ICommonPipelineDefinition 
{
    LocalizableString Name { get; }
    Guid Id { get; }
    IReadOnlyList<CommonPipelineColumn> Columns { get; }
}
