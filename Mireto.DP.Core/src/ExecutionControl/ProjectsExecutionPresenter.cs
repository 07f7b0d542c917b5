/*
 * Hands the project array the presenter was built with, as it stands, to the base presenter's
 * RunProjects.
 */
using Mireto.DP.PSCore;

namespace Mireto.DP.Core.ExecutionControl
{
	/// <summary>Runs the given projects, in order.</summary>
	public class ProjectsExecutionPresenter : BaseExecutionPresenter<ProjectFile[]>
	{
		public ProjectsExecutionPresenter(ProjectFile[] projectFiles) : base(projectFiles)
		{
		}

		protected override void RunExecutionUnit()
		{
			RunProjects(ExecutionUnit);
		}
	}
}
