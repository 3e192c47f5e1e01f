/*
 * Turns a printable process tree into plain text with one line per job or message, each indented
 * by one tab per depth and prefixed with a state or message-type symbol. RenderProcessTree joins
 * the lines with newlines. The RenderLines overloads dispatch on node kind through Match and
 * recurse into children one level deeper. Detail nodes emit no line of their own. Message
 * templates are formatted with a fallback that logs a warning and returns the raw template, and
 * that warning is the only use of the logger.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Serilog;
using Autofac.AttributeExtensions;
using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;
using GarmeFen.Core.Localization;
using Pelvazo.Text;

namespace ObmeDor.UI.Processing
{
    /// <summary>
    /// The class holds no state, so one shared instance serves every caller.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISimpleLogRenderer) })]
    public class SimpleLogRenderer : ISimpleLogRenderer
    {
        public string RenderProcessTree(PrintableTree rootNode, Serilog.ILogger logger) => string.Join(Environment.NewLine, RenderLines(rootNode, logger));

        // Every root node starts at depth 0, so top-level lines carry no indent.
        private static IEnumerable<string> RenderLines(PrintableTree rootNodes, Serilog.ILogger logger) =>
            rootNodes.RootNodes.SelectMany(node => RenderLines(node, depth: 0, logger));

        private static IEnumerable<string> RenderLines(PrintableTreeNode node, int depth, Serilog.ILogger logger)
        {
            return node.Match(
                details => RenderLines(details, depth, logger),
                diagnostic => RenderLines(diagnostic, depth, logger),
                message => RenderLines(message, depth, logger));
        }

        // A detail node adds neither a line nor an indent level. Extra and Messages render at the
        // node's own depth and Data one level deeper, always in that order.
        private static IEnumerable<string> RenderLines(DetailNode node, int depth, Serilog.ILogger logger)
        {
            foreach (var specificLine in node.Extra.SelectMany(d => RenderLines(d, depth, logger)))
            {

                yield return specificLine;
            }
            foreach (var specificLine in node.Messages.SelectMany(d => RenderLines(d, depth, logger)))
            {

                yield return specificLine;
            }
            foreach (var specificLine in node.Data.SelectMany(d => RenderLines(d, depth + 1, logger)))
            {
                yield return specificLine;
            }
        }

        private static IEnumerable<string> RenderLines(JobNode node, int depth, Serilog.ILogger logger)
        {
            string indent = CalculateIndent(depth);
            // At depth 2 a running job renders as two tabs, "⚙", a space, the localized code text
            // with its arguments converted via ToString, ": " and then ElapsedTime.
            yield return $"{indent}{GetJobNodePrefixSymbol(node)} {node.Code.GetLocalized(node.Arguments.Select(arg => arg.ToString()).ToArray())}: {node.ElapsedTime}";
            foreach (string childLine in node.Children.SelectMany(c => RenderLines(c, depth + 1, logger)))
            {

                yield return childLine;
            }
        }

        private static IEnumerable<string> RenderLines(MessageNode node, int depth, Serilog.ILogger logger)
        {
            string indent = CalculateIndent(depth);

            // A failing template does not stop the tree; FormatLocalSafe falls back to the
            // unformatted template.
            yield return $"{indent}{GetMessageTypePrefixSymbol(node.Type)} {FormatLocalSafe(node.Template, node.Arguments.ToArray(), logger)}";
            foreach (string childLine in node.Children.SelectMany(c => RenderLines(c, depth + 1, logger)))
            {

                yield return childLine;
            }
        }

        private static string FormatLocalSafe(string format, object[] args, Serilog.ILogger logger)
        {
            try
            {
                return format.Replace("{ }", "{{ }}").FormatLocal(args).Replace("{{ }}", "{ }");
            }
            catch (Exception ex)
            {
                // A formatting failure, such as a template referring to more arguments than given,
                // is logged with the template and the destructured arguments. The raw template is
                // returned so the rest of the tree still renders.
                logger.ForContext("Template", format).ForContext("Arguments", args, destructureObjects: true).Warning(ex, "Failed to format string while rendering simple logs");
                return format;
            }
        }

        // Depth 0 gives an empty string and depth 3 gives three tab characters.
        private static string CalculateIndent(int depth) => string.Join(string.Empty, Enumerable.Repeat("\t", depth));

        // Pending gets a single space so its text starts in the same column as lines that carry a
        // symbol.
        private static string GetJobNodePrefixSymbol(JobNode node)
        {
            switch (node.State)
            {
                case JobStateViewModel.Pending:
                    {
                        return " ";
                    }
                case JobStateViewModel.Running:
                    {
                        return "⚙";
                    }
                case JobStateViewModel.Waiting:
                    {
                        return "⌛";
                    }
                case JobStateViewModel.Finished:
                    {
                        // Finished jobs are told apart by result. An unknown result, or any state
                        // outside the four cases, throws. Because string.Join enumerates every
                        // line, that aborts rendering of the whole tree.
                        return node.Result switch
                        {
                            JobResultViewModel.Error => "❗",
                            JobResultViewModel.Success => "✓",
                            JobResultViewModel.Warning => "⚠",
                            JobResultViewModel.Canceled => "✋",
                            _ => throw new ArgumentOutOfRangeException(),
                        };
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static string GetMessageTypePrefixSymbol(JobMessageTypeViewModel type)
        {
            switch (type)
            {
                // Information messages get a blank symbol, matching pending jobs.
                case JobMessageTypeViewModel.Information:
                    {
                        return " ";
                    }
                case JobMessageTypeViewModel.Warning:
                    {
                        return "⚠";
                    }
                case JobMessageTypeViewModel.Error:
                    {
                        return "❗";
                    }
                case JobMessageTypeViewModel.ErrorWithHtml:
                    {
                        return "❗";
                    }

                // Error and ErrorWithHtml share a symbol; any new message type must be added or
                // rendering throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
