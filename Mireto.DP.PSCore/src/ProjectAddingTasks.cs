namespace Mireto.DP.PSCore
{
    /// <summary>
    /// How a project is added to the open solution.
    /// </summary>
    public enum ProjectAddingTasks
    {
        DoNothing,
        /// <summary>A new, empty project.</summary>
        AddNew,
        /// <summary>An existing project file, used where it is.</summary>
        AddExisting,
        /// <summary>A copy of an existing project, saved under a new name.</summary>
        AddFromExisting,
        /// <summary>A copy of an existing project (the same task as AddFromExisting).</summary>
        AddCopy
    }
}
