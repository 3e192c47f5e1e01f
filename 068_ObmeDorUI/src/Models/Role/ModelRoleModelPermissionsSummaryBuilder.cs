/*
 * Turns a model role's permissions into summary nodes: a Schema category and, unless the injected
 * judge reports a warehouse-only model, a dimension permissions category with one table row per
 * dimension. Build is an iterator, so nothing is read and the judge is not consulted until the
 * result is enumerated. Each private static helper maps one part of the permissions to nodes,
 * sorts its entries by name, and leaves out sections that would have nothing in them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Role
{
    internal class ModelRoleModelPermissionsSummaryBuilder : IModelRoleModelPermissionsSummaryBuilder
    {
        
        private IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;

        public ModelRoleModelPermissionsSummaryBuilder(IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
        {
            _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        }
        
        public IEnumerable<ISummaryNode> Build(IModelRoleModelPermissions item)
        {
            yield return new CategoryNode(RoleText.Schema, Schema(item.SchemaPermissions));
            // This check runs during enumeration. For a warehouse-only model the dimension
            // category is dropped entirely rather than shown empty.
            if (_warehouseOnlyModelJudge.IsWarehouseOnly() == false)
            {
                // The rows are materialised with ToList because CreateCategoryWithTable needs a
                // read-only list and tests it for emptiness.
                yield return CreateCategoryWithTable(RoleText.DimensionPermissionsHeading, DimensionPermissions(item).ToList());
            }
            
        }

        private static IEnumerable<ISummaryNode> Schema(IModelRoleSchemaPermissions schemaPermissions)
        {
            // Full access short-circuits the detail, so one value node replaces both modules and
            // pipelines. Without full access and with no modules or pipelines, the category gets
            // no children.
            if (schemaPermissions.AllAccess)
            {
                yield return new ValueNode(RoleText.SchemaAll);
            }
            else
            {
                if (schemaPermissions.Modules.Any())
                {
                    yield return new TableNode(SchemaModules(schemaPermissions));
                }

                if (schemaPermissions.Pipelines.Any())
                {
                    yield return CreateCategoryWithList(RoleText.AdditionalPipelines, Pipelines(schemaPermissions).ToList());
                }
            }
        }

        private static PropertyRowNode SchemaModules(IModelRoleSchemaPermissions schemaPermissions)
        {
            // Modules are ordered by Value ignoring case, so "b" and "A" list as A, b. Each module
            // becomes its own value node inside one inline list row.
            return new PropertyRowNode(RoleText.Modules,
                                       new InlineListNode(true,
                                                          schemaPermissions.Modules.OrderBy(m => m.Value,
                                                                                            StringComparer.OrdinalIgnoreCase)
                                                                           .Select(m => new ValueNode(m))));
        }
        
        private static IEnumerable<ISummaryNode> Pipelines(IModelRoleSchemaPermissions schemaPermissions)
        {
            // Each pipeline reference is resolved, then sorted by its default-culture display
            // name. The node also carries the id and derived database name, which
            // PipelineNameNodeComparer uses for matching.
            return schemaPermissions.Pipelines.Select(p => p.Pipeline.Resolve()).OrderBy(p => p.Name.Display.DefaultCultureValue).Select(p => new PipelineNameNode(p.Id, p.Name.Display.DefaultCultureValue, p.DerivedPipelineName.Database));
        }

        private static IEnumerable<ITableRowNode> DimensionPermissions(IModelRoleModelPermissions item)
        {
            // Yields one row per dimension permission, sorted by friendly name and keyed by
            // CubeDimensionId, containing the nodes from DimensionPermissionNodes.
            return item.DimensionPermissions.OrderBy(p => p.FriendlyName).Select(p => new CollectionItemRowNode(p.CubeDimensionId, p.FriendlyName, new ListNode(DimensionPermissionNodes(p), true)));
        }
        
        private static IEnumerable<ISummaryNode> DimensionPermissionNodes(IModelRoleDimensionPermissions dimensionPermissions)
        {
            // FilterMeasures is always shown. The LimitTo row appears only when at least one
            // filter member exists, and those members are sorted by friendly name.
            yield return new PropertyNode(RoleText.FilterMeasures, new BooleanNode(dimensionPermissions.FilterMeasures));
            if (dimensionPermissions.FilterMembers.Any())
            {
                yield return new PropertyNode(RoleText.LimitTo, new InlineListNode(true, dimensionPermissions.FilterMembers.OrderBy(m => m.FriendlyName).Select(BuildFilterMemberSummary)));
            }
        }

        private static CategoryNode CreateCategoryWithTable(string categoryName, IReadOnlyList<ITableRowNode> tableRows)
        {
            // An empty row list gives a heading-only category instead of an empty table.
            if (!tableRows.Any())
            {
                return new CategoryNode(categoryName);
            }

            return new CategoryNode(categoryName, new UnorderedTableNode(tableRows));
        }

        private static CategoryNode CreateCategoryWithList(string categoryName, IReadOnlyList<ISummaryNode> listItems)
        {
            // An empty item list likewise gives a heading-only category.
            if (!listItems.Any())
            {
                return new CategoryNode(categoryName);
            }

            return new CategoryNode(categoryName, new ListNode(listItems, false));
        }

        private static FilterMemberNode BuildFilterMemberSummary(IModelRoleDimensionPermissionFilter filter)
        {
            // Match picks the branch by filter kind. A cube member is keyed by its unique name and
            // a named set by the string form of its referenced set's Id; both display the friendly
            // name.
            return filter.Match(cubeMember => new FilterMemberNode(cubeMember.UniqueName,
                                                                         FilterMemberType.Member,
                                                                         new StringNode(cubeMember.FriendlyName)),
                                      namedSet => new FilterMemberNode(namedSet.NamedSetReference.Id.ToString(),
                                                                       FilterMemberType.NamedSet, 
                                                                       new StringNode(namedSet.FriendlyName)));
        }
        
    }
}
