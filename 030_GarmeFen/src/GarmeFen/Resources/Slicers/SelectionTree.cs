/*
 * Models a tree selection as a base state, where everything is either selected or not, plus root
 * nodes that record toggles against that base, and derives summary flags from the two. An empty
 * root collection means nothing was toggled, so the base alone decides between all and nothing.
 * SelectedNodes walks each root in pre-order and keeps only the selected nodes.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Slicers
{
    public class SelectionTree : ITree<SelectionNode>
    {
        bool baseSelected;
        IReadOnlyCollection<SelectionNode> rootNodes;

        public SelectionTree( bool baseSelected, IReadOnlyCollection<SelectionNode> rootNodes )
        {
            this.baseSelected = baseSelected;
            this.rootNodes = rootNodes;
        }



        public bool    AllSelected     => BaseSelected && NothingToggled;
        public bool    NothingSelected => ! BaseSelected  && NothingToggled;
        public bool    IsSingleSelection => NoDeselections && SelectedNodes.IsSingular();



        /// <summary>
        /// True when everything is selected. False when the base is selected but some nodes were
        /// toggled. With the base unselected, true only if every child of every selected node is
        /// also selected; for example, one selected node with one unselected child gives false.
        /// </summary>
        public bool NoDeselections 
        { 
            get 
            {
                if( ! AllSelected )
                {
                    if( ! BaseSelected )
                    {
                        return 
                            SelectedNodes.All( n => n.Children.All( c => c.IsSelected ) );
                    }
                    
                    return false;
                }
                
                return true;
            }
        }

        
        
        public IEnumerable<SelectionNode> SelectedNodes => 
            RootNodes.SelectMany( TreeNode.PreOrder ).
                      Where( n => n.IsSelected );
        
        /// <summary>
        /// Toggles live only as root nodes, so no roots means no toggles.
        /// </summary>
        bool NothingToggled => RootNodes.None();             
        public bool BaseSelected  => baseSelected;
        public IReadOnlyCollection<SelectionNode> RootNodes  => rootNodes;
        IEnumerable<SelectionNode> ITree<SelectionNode>.RootNodes  => RootNodes;
    }
}
