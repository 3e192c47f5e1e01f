/*
 * Keeps a pipeline reference's token text as a name instead of parsing it as a number.
 */
using System;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.TableNodes
{
    public class UnparsedPipelineTableNode : PipelineTableNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            // The base method is not called, so no int.Parse runs on the text.
            PipelineName = treeNode.Token.ValueString;
        }

        public string PipelineName {
            get;
            private set;
        }

        /// <summary>
        /// No numeric index exists for this node, so reading it throws.
        /// </summary>
        public override int PipelineIndex =>
            throw new InvalidOperationException ();
    }
}
