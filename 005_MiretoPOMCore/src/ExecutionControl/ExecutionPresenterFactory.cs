/*
 * Picks an execution presenter by argument type: each overload wraps its input in one matching
 * presenter and returns it as IExecutionPresenter, so callers never name the concrete class.
 */
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.CommandLine;

namespace Mireto.DP.Core.ExecutionControl
{
    public static class ExecutionPresenterFactory
    {
        public static IExecutionPresenter Create(SolutionFile solutionFile)
        {
            return new SolutionExecutionPresenter(solutionFile);
        }

        public static IExecutionPresenter Create(ProjectFile projectFile)
        {
            return new ProjectExecutionPresenter(projectFile);
        }

        /// <summary>
        /// The overload is chosen at compile time, so an array with one element still gets the
        /// multi-project presenter.
        /// </summary>
        public static IExecutionPresenter Create(ProjectFile[] projectFiles)
        {
            return new ProjectsExecutionPresenter(projectFiles);
        }

        public static IExecutionPresenter Create(CommandLineParams commandLineParams)
        {
            return new CommandLineExecutionPresenter(commandLineParams);
        }
    }
}
