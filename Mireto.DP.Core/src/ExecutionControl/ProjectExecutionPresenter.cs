/*
 * Wraps the single project in a one-element array so the base presenter's RunProjects loop runs it
 * alone.
 */
using Mireto.DP.PSCore;

namespace Mireto.DP.Core.ExecutionControl
{
	/// <summary>Runs one project.</summary>
	public class ProjectExecutionPresenter : BaseExecutionPresenter<ProjectFile>
	{
		public ProjectExecutionPresenter(ProjectFile projectFile) : base(projectFile)
		{
		}

		protected override void RunExecutionUnit()
		{
			RunProjects(new[] { ExecutionUnit });
		}
	}
}
