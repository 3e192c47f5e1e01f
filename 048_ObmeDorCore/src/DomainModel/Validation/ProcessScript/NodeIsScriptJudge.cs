/*
 * Decides whether a warehouse operation node is a given data script by double dispatch. The node
 * accepts a visitor that holds the target script, and the node's own kind picks which Visit
 * overload runs and supplies the answer. Pipeline nodes always return false, and data-script nodes
 * are compared with Equals.
 */
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    [SingleInstance]
    [UsedImplicitly]
    class NodeIsScriptJudge
    {
        public bool NodeIsScript(WarehouseOperationNode node, IDataScript script)
        {
            return node.Accept(new NodeIsScriptVisitor(script));
        }

        private class NodeIsScriptVisitor : IWarehouseOperationVisitor<bool>
        {
            #region Fields

            private readonly IDataScript targetScript;

            #endregion

            #region Constructors

            public NodeIsScriptVisitor(IDataScript script)
            {
                targetScript = script;
            }

            #endregion

            #region IWarehouseOperationVisitor<bool> member

            public bool Visit(IPipeline pipeline)
            {
                // A pipeline node never matches, so only data-script nodes can be the validated
                // object.
                return false;
            }

            public bool Visit(IDataScript dataScript)
            {
                return dataScript.Equals(targetScript);
            }
            #endregion
        }
    }
}
