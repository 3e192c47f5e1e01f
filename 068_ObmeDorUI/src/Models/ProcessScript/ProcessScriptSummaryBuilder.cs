/*
 * Builds a read-only summary of a process script as one table of property rows. Build wraps the
 * rows from Properties in a single TableNode. Properties chooses which optional rows appear. The
 * helpers turn pipeline and script references into name nodes, sorted by name without regard to
 * case. Pipeline dependencies combine the explicit references with the pipeline tokens of the SQL
 * statement, and a list that comes out empty produces no row.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ObmeDor.UI.Models.Role;
using ObmeDor.UI.Models.Shared;
using GarmeFen.Core.Localization;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.ProcessScript;

public class ProcessScriptSummaryBuilder : IProcessScriptSummaryBuilder
{
    public IEnumerable<ISummaryNode> Build(IMutableProcessScript item)
    {
        // Properties is an iterator, so its rows are produced only as the table's consumer
        // enumerates them.
        yield return new TableNode(Properties(item));
    }
    
    private static IEnumerable<PropertyRowNode> Properties(IMutableProcessScript script)
    {
        yield return new PropertyRowNode(ProcessScriptText.Enabled, new BooleanNode(script.IsEnabled));
        yield return new PropertyRowNode(ProcessScriptText.ScriptType, new ValueNode(script.ScriptType.GetLocalized()));

        // When the script depends on every pipeline, a single "All" row stands in for both the
        // uses row and the modified row.
        if (script.DependsOnAllPipelines)
        {
            yield return new PropertyRowNode(ProcessScriptText.UsesPipelines, new StringNode(ModellerText.All));
        }
        else
        {
            // ToList runs the concatenated sequence once, so the same references feed both the
            // full list and the filtered modified list.
            var pipelineDependencies = PipelineDependencies(script).ToList();
            var sortedPipelineDependencies = PipelineSummaries(pipelineDependencies);
            // Null means there are no dependencies, and the row is left out instead of being shown
            // empty.
            if (sortedPipelineDependencies is not null)
            {
                yield return new PropertyRowNode(ProcessScriptText.UsesPipelines, new ListNode(sortedPipelineDependencies));
            }

            var modifiedDependencies = PipelineSummaries(pipelineDependencies.Where(d => d.ScriptModifiesPipeline));
            if (modifiedDependencies is not null)
            {
                yield return new PropertyRowNode(ProcessScriptText.PipelinesModifiedByScript, new ListNode(modifiedDependencies));
            }
        }

        var sortedScriptDependencies = ScriptDependencies(script);
        if (sortedScriptDependencies is not null)
        {
            yield return new PropertyRowNode(ModellerText.UsesDatabaseScripts, new ListNode(sortedScriptDependencies));
        }

        // The SQL row appears only when the statement text is non-empty.
        if (!script.Statement.Statement.IsNullOrEmpty())
        {
            yield return Statement(script.Statement);
        }

        yield return new PropertyRowNode(ProcessScriptText.ShowInLog, new BooleanNode(script.ShowInLog));
    }

    private static PropertyRowNode Statement(IProcessScriptSqlStatement statement)
    {
        // Each pipeline token's pipeline name is put into the token format, and the names are
        // passed to FormatWith in token order as its arguments.
        var value = statement.Statement.FormatWith(statement.PipelineTokens.Select(p => NameAsParameter(p.Pipeline)).ToArray<object>());
        return new PropertyRowNode(ModellerText.SQLStatement, new StringNode(value));
    }

    private static string NameAsParameter(IPipelineReference pipeline)
    {
        return ParametersText_NonLocal.PipelineTokenFormat.FormatWith(pipeline.Name);
    }

    private static IEnumerable<IProcessScriptPipelineReference> PipelineDependencies(IMutableProcessScript script)
    {
        // Explicit references come first, followed by the statement's tokens; no duplicates are
        // removed.
        return script.ExplicitPipelineDependencies.Concat(script.Statement.PipelineTokens);
    }

    private static IReadOnlyList<ISummaryNode>? PipelineSummaries(IEnumerable<IProcessScriptPipelineReference> pipelineDependencies)
    {
        return pipelineDependencies.Select(d =>
            {
                // Each reference is resolved to its pipeline, and the default-culture display name
                // becomes the node value used for sorting.
                var pipeline = d.Pipeline.Resolve();
                return new PipelineNameNode(pipeline.Id, pipeline.Name.Display.DefaultCultureValue, pipeline.DerivedPipelineName.Database);
            })
            .OrderBy(n => n.Value, StringComparer.OrdinalIgnoreCase)
            .NullIfEmpty()?.ToList();
    }

    private static IReadOnlyList<ISummaryNode>? ScriptDependencies(IMutableProcessScript script)
    {
        return script.ScriptDependencies.Select(d => new DomainObjectNameNode(d.Id, d.Name))
            .OrderBy(n => n.Value, StringComparer.OrdinalIgnoreCase)
            .NullIfEmpty()?.ToList();
    }
}
