using System;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Linq;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Represents a <see cref="DashboardNode"/> that can be rendered as server control.
    /// </summary>
    public class RenderableNode
    {
        #region Fields

        private readonly DashboardNode _node;
        private readonly CellSplitDirection _orientation;
        private readonly Size<Pixels> _availableSpace;
        private readonly DashboardThemeSizing _dashboardThemeSizing;
        private readonly Dashboard _dashboard;
        private readonly DashboardRenderablePartFactory _dashboardRenderablePartFactory;
        private readonly HtmlGenericControl _element;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderableNode"/> class.
        /// </summary>
        /// <param name="node">The <see cref="DashboardNode"/> to render.</param>
        /// <param name="orientation">The <see cref="CellSplitDirection"/> that determines in which orientation children of this node are to be arranged.</param>
        /// <param name="availableSpace">The available <see cref="Size{Pixels}">Size</see> that the rendered node will occupy.</param>
        /// <param name="dashboardThemeSizing">The <see cref="DashboardThemeSizing"/> that is used for rendering the theme.</param>
        /// <param name="dashboard">The <see cref="Dashboard"/> containing the <see cref="DashboardNode"/>.</param>
        /// <param name="dashboardRenderablePartFactory">A <see cref="DashboardRenderablePartFactory"/> used to create renderable parts.</param>
        public RenderableNode(DashboardNode node, CellSplitDirection orientation, Size<Pixels> availableSpace, DashboardThemeSizing dashboardThemeSizing, Dashboard dashboard, DashboardRenderablePartFactory dashboardRenderablePartFactory)
        {
            _node = node;
            _orientation = orientation;
            _availableSpace = availableSpace;
            _dashboardThemeSizing = dashboardThemeSizing;
            _dashboard = dashboard;
            _dashboardRenderablePartFactory = dashboardRenderablePartFactory;
            _element = new HtmlGenericControl("div");
        }
        #endregion Constructors

        #region Properties
        private int NumSplitters {
            // A node with N children gets N minus 1 splitters; a node with no children gives minus
            // 1.
            get { return _node.Children.Count - 1; }
        }

        /// <summary>
        /// Gets a <see cref="int">number</see> representing the space (width or height) available for the <see cref="DashboardCell">cells</see>, taking into account all <see cref="DashboardSplitter">splitters</see>' sizes.
        /// </summary>
        private int SpaceForCells {
            // A horizontal split stacks children vertically, so the height is shared; each
            // splitter takes CellSpacing. For a height of 600, three children and spacing 10, 580
            // remain.
            get { return ((_orientation == CellSplitDirection.Horizontal ? _availableSpace.Height.IntValue : _availableSpace.Width.IntValue)) - (NumSplitters * _dashboardThemeSizing.CellSpacing); }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets a <see cref="Pixels"/> value representing the size (width or height) the <see cref="DashboardCell">cell</see> at the given index should have when rendered, taking into account all children's sizes and the number of <see cref="DashboardSplitter">splitters</see>.
        /// </summary>
        /// <param name="index">The index direction (horizontal or vertical).</param>
        /// <returns>The size the <see cref="DashboardCell"/> at the given index should have.</returns>
        private Pixels GetChildSize(int index)
        {
            Pixels size;
            // The last child takes whatever remains, so rounding errors in earlier children never
            // make the sum differ from SpaceForCells.
            if (index == _node.Children.Count - 1) {
                Pixels childSizeSum = 0;
                for (int i = 0; i < index; i++) {
                    // Recomputes every earlier child for each call, so the cost grows
                    // quadratically with the number of children.
                    childSizeSum += GetChildSize(i);
                }

                size = SpaceForCells - childSizeSum;
            } else {
                // Child sizes are percentages; print sizes replace them when the layout defines
                // them.
                double split = _dashboard.Layout.HasPrintSizes ? _node.Children[index].PrintSize : _node.Children[index].Size;
                // With 580 pixels and a 33.3 percent split, 193.14 rounds to 193; midpoints round
                // away from zero.
                size = (int)Math.Round(SpaceForCells * split / 100, MidpointRounding.AwayFromZero);
            }
            return size;
        }

        /// <summary>
        /// Gets the <see cref="Size{Pixels}"/> theh given child should have.
        /// </summary>
        /// <param name="index">The index of the child.</param>
        /// <returns>A <see cref="Size{Pixels}"/> containing the child's allowed size.</returns>
        private Size<Pixels> GetChildAvailableSpace(int index)
        {
            var width = _orientation == CellSplitDirection.Horizontal
              ? _availableSpace.Width
              : GetChildSize(index);
            var height = _orientation == CellSplitDirection.Horizontal
              ? GetChildSize(index)
              : _availableSpace.Height;

            return new Size<Pixels>(width, height);
        }

        /// <summary>
        /// Renders this <see cref="RenderableNode"/>.
        /// </summary>
        /// <returns>A <see cref="HtmlGenericControl"/> representing the rendered <see cref="DashboardCell"/>.</returns>
        public ScriptedHtmlGenericControlFragment Render()
        {
            // A horizontal orientation lays the children out as a column and a vertical one as a
            // row.
            _element.Attributes["class"] = "node " + (_orientation == CellSplitDirection.Horizontal ? "col" : "row");
            _element.Style[HtmlTextWriterStyle.Width] = string.Format("{0}px", _availableSpace.Width);
            _element.Style[HtmlTextWriterStyle.Height] = string.Format("{0}px", _availableSpace.Height);
            _element.Style[HtmlTextWriterStyle.ZIndex] = "1";
            
            // A node with a cell that has a resource is rendered as a leaf and its children are
            // ignored.
            if (_node.Cell != null && _node.Cell.HasResource)
            {
                // we have a leaf
                var cell = _dashboardRenderablePartFactory.CreateCell(_node.Cell, _availableSpace);
                var cellContent = cell.Render();
                _element.Controls.Add(cellContent.Control);
                return new ScriptedHtmlGenericControlFragment(_element, cellContent.StyleSheets, cellContent.Scripts, cellContent.ClientObjectBuilders);
            } else {
                // we have children
                var childFragments = _node.Children.Select((child, i) => _dashboardRenderablePartFactory.CreateNode(child, _orientation.Flip(), GetChildAvailableSpace(i)).Render()).ToList();
                foreach (var child in childFragments)
                {
                    _element.Controls.Add(child.Control);
                    // A splitter goes between children only, never after the last one; this
                    // compares references, so the fragments must be distinct instances.
                    if (child != childFragments.Last())
                    {
                        _element.Controls.Add(Splitter());
                    }
                }
                
                return new ScriptedHtmlGenericControlFragment(_element, childFragments.SelectMany(f => f.StyleSheets), childFragments.Select(f => f.Scripts).Union(), childFragments.SelectMany(f => f.ClientObjectBuilders));
            }
        }

        /// <summary>
        /// Creates a <see cref="HtmlGenericControl"/> representing splitters.
        /// </summary>
        /// <returns>The created <see cref="HtmlGenericControl"/>.</returns>
        private HtmlGenericControl Splitter()
        {
          // The minimum splitter size is two pixels less than CellSpacing; a spacing below 2 gives
          // a negative value.
          int kerning = _dashboardThemeSizing.CellSpacing - 2;
            var splitter = new HtmlGenericControl("div");
            splitter.Attributes["class"] = "splitter";
            splitter.Style["min-width"] = kerning + "px";
            splitter.Style["min-height"] = kerning + "px";
            return splitter;
        }
        #endregion Methods
    }
}
