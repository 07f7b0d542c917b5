using System.Linq;
using Mireto.DP.PSCore;

namespace Mireto.DP.Core.ExecutionControl
{
	/// <summary>Runs every project of a solution, in order.</summary>
	public class SolutionExecutionPresenter : BaseExecutionPresenter<SolutionFile>
	{
		public SolutionExecutionPresenter(SolutionFile solutionFile) : base(solutionFile)
		{
		}

		protected override void RunExecutionUnit()
		{
			RunProjects(ExecutionUnit.Projects.ToArray());
		}
	}
}
