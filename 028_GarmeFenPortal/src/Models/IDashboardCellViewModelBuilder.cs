/*
 * Creates a dashboard cell view model from a cell instance Guid.
 */
using System;

namespace GarmeFen.Portal.Models;

public interface IDashboardCellViewModelBuilder
{
    DashboardCellViewModel Create(Guid cellInstanceId);
}
