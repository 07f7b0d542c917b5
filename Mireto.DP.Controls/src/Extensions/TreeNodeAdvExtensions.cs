using Mireto.DP.Controls.TagObjects;
using Syncfusion.Windows.Forms.Tools;

namespace Mireto.DP.Controls.Extensions
{
    public static class TreeNodeAdvExtensions
    {
        /// <summary>The node's solution explorer tag; null when the node has none.</summary>
        public static SolutionExplorerTagObject GetTagObject(this TreeNodeAdv node)
        {
            return node.TagObject as SolutionExplorerTagObject;
        }
    }
}
