using Mireto.DP.Controls.Enums;

namespace Mireto.DP.Controls.TagObjects
{
    /// <summary>
    /// A single tag object for all solution explorer nodes.
    /// </summary>
    public class SolutionExplorerTagObject
    {
        #region Properties

        /// <summary>
        /// Get/set the node type
        /// </summary>
        public NodeType NodeType { get; set;}

        /// <summary>
        /// Get/set the filename (complete path of the file)
        /// </summary>
        public string FileName { get; set;}

        /// <summary>
        /// Return true if current node represent a folder
        /// </summary>
        public bool IsFolder
        {
            get
            {
                // Only these eight types count as folders. A new folder value in NodeType reads as
                // false until it is listed here.
                switch (NodeType)
	            {
		            case NodeType.DefaultFolder:
                    case NodeType.ScriptFolder:
                    case NodeType.LogFolder:
                    case NodeType.InputFolder:
                    case NodeType.OutputFolder:
                    case NodeType.HelpFolder:
                    case NodeType.SupportFolder:
                    case NodeType.PathsFolder:
                        return true ;
                    default:
                        return false;
	            }
            }
        }
        #endregion

        #region Construction and Initialization

        /// <summary>
        /// Initializes a new instance of the SolutionExplorerTagObject class.
        /// </summary>
        /// <param name="nodeType">The node type.</param>
        public SolutionExplorerTagObject(NodeType nodeType) : this(nodeType, null)
        {
        }

        /// <summary>
		/// Initializes a new instance of the SolutionExplorerTagObject class.
		/// </summary>
		/// <param name="nodeType">The node type.</param>
		/// <param name="fileName">Complete path of the file</param>
		public SolutionExplorerTagObject(NodeType nodeType, string fileName)
		{
			// FileName may be null, since the one-argument constructor passes null, so readers
			// must allow for a node with no file.
			NodeType = nodeType;
			FileName = fileName;
		}		
		#endregion Construction and Initialization
    }
}
