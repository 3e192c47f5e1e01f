/*
 * Holds the Tableau project name that is used. A shared default names the project Default.
 */
using System;
using ObmeDor.Tableau.Server;

namespace ObmeDor.Core.Tableau;

public class TableauOptions
{
    public static readonly TableauOptions Default = new TableauOptions(new ProjectName("Default"));
    
    public TableauOptions(ProjectName projectName)
    {
        // A null project name is rejected, so ProjectName is never null.
        ProjectName = projectName ?? throw new ArgumentNullException(nameof(projectName));
    }

    public ProjectName ProjectName { get; }
}
