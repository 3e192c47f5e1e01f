/*
 * Encodes and decodes the string ids of dimension-tree nodes. An id carries the node type, view
 * id, level number, measure groups and unique name, joined with colons. Static BuildNodeId writes
 * an id with -1 as the only measure group. The internal constructor parses an id back into
 * readonly fields and throws if it is malformed. The instance overloads of BuildNodeId then write
 * ids for other nodes that reuse this node's view, level and measure groups. The typed name
 * accessors check the node type before returning the unique name. The cube connection and cube
 * definition are looked up by view id on every read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Pages;
using Pelvazo.Helpers;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Text;
using GarmeFen.Presentation.DimensionTree;

namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees
{
    public class DimensionTreeNodeManager
    {
        /// <summary>
        /// Separates the five top-level fields of a node id, for example "3:12:0:.-1.:" followed by
        /// the encoded unique name.
        /// </summary>
        private const string NodeTypeDivider = ":";
        /// <summary>
        /// Separates measure group numbers inside the fourth field. The same character also wraps
        /// the list at both ends.
        /// </summary>
        private const string NodeTokenDivider = ".";
        private readonly NodeType _nodeType;
        private readonly int _viewId;
        private readonly int _levelNumber;
        private readonly string _uniqueName;
        private readonly int[] _measureGroups;

        private readonly IDimensionTreeConnectionManager _dimensionTreeConnectionManager;

        /// <summary>
        /// Builds an id when no node has been parsed yet. The measure group list is {-1}, which the
        /// constructor parses back as a one-element array.
        /// </summary>
        public static string BuildNodeId(NodeType nodeType, int viewId, int levelNumber, string uniqueName)
        {
            return BuildNodeId(nodeType, viewId, levelNumber, uniqueName, new[] { -1 });
        }

        private static string BuildNodeId(NodeType nodeType, int viewId, int levelNumber, string uniqueName, int[] measureGroups)
        {
            // For groups {4, 7} this gives ".4.7."; the surrounding dots are dropped again by
            // RemoveEmptyEntries when the id is parsed.
            string measureGroupsString = NodeTokenDivider + measureGroups.Join(NodeTokenDivider) + NodeTokenDivider;

            return String.Join(
                NodeTypeDivider,
                ((int)nodeType).ToPlainString(),
                viewId.ToPlainString(),
                levelNumber.ToPlainString(),
                measureGroupsString,
                JavaScriptHelper.EncodeForJQuery(uniqueName));
        }

        /// <summary>
        /// The instance overloads carry this node's view id, and where not given, its level and
        /// measure groups, into ids for related nodes.
        /// </summary>
        public string BuildNodeId(NodeType nodeType, int levelNumber, string uniqueName)
        {
            return BuildNodeId(nodeType, _viewId, levelNumber, uniqueName, _measureGroups);
        }

        public string BuildNodeId(NodeType nodeType, string uniqueName)
        {
            return BuildNodeId(nodeType, _viewId, _levelNumber, uniqueName, _measureGroups);
        }

        public string BuildNodeId(NodeType nodeType, string uniqueName, int[] measureGroups)
        {
            return BuildNodeId(nodeType, _viewId, _levelNumber, uniqueName, measureGroups);
        }

        /// <summary>
        /// Parses an id produced by BuildNodeId. It needs at least five colon-separated parts. The
        /// first three must parse as integers, or ArgumentException names nodeId.
        /// </summary>
        internal DimensionTreeNodeManager(string nodeId, IDimensionTreeConnectionManager dimensionTreeConnectionManager)
        {
            _dimensionTreeConnectionManager = dimensionTreeConnectionManager;

            string[] nodeComponents = nodeId.Split(NodeTypeDivider);
            if (nodeComponents.Length < 5)
            {
                throw new ArgumentException("Incorrect number of components for nodeId.", "nodeId");
            }

            int nodeTypeInt;
            if (!Int32.TryParse(nodeComponents[0], out nodeTypeInt))
            {
                throw new ArgumentException("Could not parse node type from nodeId.", "nodeId");
            }
            // The cast accepts any integer, so a number outside NodeType still builds a manager;
            // the typed accessors then throw for it.
            _nodeType = (NodeType)nodeTypeInt;

            if (!Int32.TryParse(nodeComponents[1], out _viewId))
            {
                throw new ArgumentException("Could not parse viewId from nodeId.", "nodeId");
            }

            if (!Int32.TryParse(nodeComponents[2], out _levelNumber))
            {
                throw new ArgumentException("Could not parse level from nodeId.", "nodeId");
            }

            // The leading and trailing dots make empty first and last entries; they are skipped, so
            // the groups BuildNodeId wrote are read back. A group that isn't a number throws
            // FormatException, which is different from the ArgumentException thrown for the other
            // fields.
            string[] unparsedGroups = nodeComponents[3].Split(new[] { NodeTokenDivider }, StringSplitOptions.RemoveEmptyEntries);
            // An empty group field such as ".." yields a zero-length array rather than an error.
            _measureGroups = new int[unparsedGroups.Length];
            for (int i = 0; i < unparsedGroups.Length; i++)
            {
                _measureGroups[i] = Int32.Parse(unparsedGroups[i], CultureInfo.InvariantCulture);
            }

            // Rejoins everything after the fourth part with colons before decoding. For example,
            // parts "a" and "b" become "a:b", so a name containing colons survives the split.
            _uniqueName = JavaScriptHelper.DecodeFromJQuery(nodeComponents.Skip(4).Join(NodeTypeDivider));
        }

        /// <summary>
        /// Looked up through the connection manager by view id on every read; nothing is cached
        /// here.
        /// </summary>
        public ICubeConnectionInfo CubeConnection
        {
            get
            {
                return _dimensionTreeConnectionManager.CubeConnection(_viewId);
            }
        }

        public ICubeDefinition CubeDefinition
        {
            get
            {
                // Each read first resolves CubeConnection and then asks the factory for the
                // definition.
                return CubeDefinitionFactory.GetCubeDef(CubeConnection);
            }
        }

        public string NodeId
        {
            get
            {
                // Rebuilt from the parsed fields, so an id read in through the constructor comes
                // back out through the same BuildNodeId path.
                return BuildNodeId(_nodeType, _viewId, _levelNumber, _uniqueName, _measureGroups);
            }
        }

        public NodeType NodeType
        {
            get
            {
                return _nodeType;
            }
        }

        public int CubeId
        {
            get
            {
                // The view id parsed from the second id field is what this property returns as the
                // cube id.
                return _viewId;
            }
        }

        public string UniqueName
        {
            get
            {
                return _uniqueName;
            }
        }

        /// <summary>
        /// This accessor and the others like it return the same unique name. Each throws
        /// InvalidOperationException unless the node type matches, so code asking for the wrong
        /// kind of name fails at once.
        /// </summary>
        public string DimensionUniqueName
        {
            get
            {
                if (_nodeType != NodeType.Dimension)
                {
                    throw new InvalidOperationException("Invalid Dimension UniqueName");
                }
                return _uniqueName;
            }
        }

        public string MeasureGroupUniqueName
        {
            get
            {
                if (_nodeType != NodeType.MeasureGroup)
                {
                    throw new InvalidOperationException("Invalid MeasureGroup UniqueName");
                }
                return _uniqueName;
            }
        }

        public string DisplayFolderUniqueIdentifier
        {
            get
            {
                if (_nodeType != NodeType.DimensionDisplayFolder)
                {
                    throw new InvalidOperationException("Invalid DisplayFolder Unique Identifier");
                }
                return _uniqueName;
            }
        }

        /// <summary>
        /// Hierarchy nodes, attribute hierarchy nodes and calculated-member hierarchy folders carry a
        /// hierarchy unique name.
        /// </summary>
        public string HierarchyUniqueName
        {
            get
            {
                if (_nodeType != NodeType.DimensionHierarchy && _nodeType != NodeType.CalculatedMemberHierarchyFolder && _nodeType != NodeType.Attributes)
                {
                    throw new InvalidOperationException("Invalid Hierarchy UniqueName");
                }
                return _uniqueName;
            }
        }

        public string LevelUniqueName
        {
            get
            {
                if (_nodeType != NodeType.HierarchyLevel)
                {
                    throw new InvalidOperationException("Invalid Level UniqueName");
                }
                return _uniqueName;
            }
        }

        public string MemberPropertiesFolder
        {
            get
            {
                if (_nodeType != NodeType.MemberPropertiesFolder)
                {
                    throw new InvalidOperationException("Invalid MemberPropertiesFolder name");
                }
                return _uniqueName;
            }
        }

        public IList<string> MemberPropertyKeys
        {
            get
            {
                if (_nodeType == NodeType.MemberProperty)
                {
                    // A member property name holds two keys split at the last colon. For example,
                    // "[Prod].[Name]:Color%20Code" gives "[Prod].[Name]" and the URL-decoded
                    // "Color Code".
                    int splitIndex = _uniqueName.LastIndexOf(':');

                    // No colon (index -1) or a colon only at position 0 falls through to the
                    // exception. A trailing colon gives an empty second key.
                    if (splitIndex > 0)
                    {
                        var memberPropKeys = new List<string>(2)
                        {
                            _uniqueName.Substring(0, splitIndex),
                            HttpUtility.UrlDecode(_uniqueName.Substring(splitIndex + 1))
                        };

                        return memberPropKeys;
                    }
                }
                // Reached both for other node types and for a member property name without a
                // usable colon.
                throw new InvalidOperationException("Invalid MemberProperties Keys");
            }
        }

        public string TimeFunctionsFolderContext
        {
            get
            {
                if (_nodeType != NodeType.TimeFunctionsFolder)
                {
                    throw new InvalidOperationException("Invalid TimeFunctionsFolder name");
                }
                return _uniqueName;
            }
        }

        public string TimeFunctionContext
        {
            get
            {
                if (_nodeType != NodeType.TimeFunction)
                {
                    throw new InvalidOperationException("Invalid TimeFunction Keys");
                }
                return _uniqueName;
            }
        }

        public string MemberUniqueName
        {
            get
            {
                if (_nodeType != NodeType.Member)
                {
                    throw new InvalidOperationException("Invalid Member UniqueName");
                }
                return _uniqueName;
            }
        }

        #region Object overrides

        public override int GetHashCode()
        {
            // The hash comes from the rebuilt id string, so two managers parsed from the same id
            // hash alike.
            return NodeId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Equality keeps the base object behaviour rather than comparing ids.
            return base.Equals(obj);
        }

        #endregion
    }
}
