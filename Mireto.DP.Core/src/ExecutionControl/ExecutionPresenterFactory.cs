/*
 * Maps each kind of input (a solution file, one project file, an array of project files, or parsed
 * command-line parameters) to its own IExecutionPresenter, picked at compile time by overload
 * resolution on the argument type.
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
    /// The whole array goes to one presenter, not one presenter per file.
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
