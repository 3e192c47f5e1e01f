/*
 * Lists the resource properties of the configured Tableau workbooks.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.Core.Tableau;

public interface ITableauPropertiesProvider
{
    IReadOnlyList<ResourceProperties> TableauWorkbooks { get; }
}
