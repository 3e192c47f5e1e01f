/*
 * Defines the states of a solution upgrade deployment as types sharing
 * ISolutionUpgradeDeploymentState, plus extension methods that dispatch on the concrete state.
 * Match maps each of six state types to a caller-supplied function. Switch reuses Match for
 * handlers that only cause side effects, and ToProgressEnum uses it to turn a state into a
 * SolutionUpgradeProgress value.
 */
using System;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public class Uninitialized : ISolutionUpgradeDeploymentState
{
}

public record UpgradeConfiguringNewModel(string NewFolderName) : ISolutionUpgradeDeploymentState;

/// <summary>
/// Carries the new and old folder ids, whether the existing model was processed, and an optional id
/// for a clone temp folder; CleanUpTempFolder holds the same data without that nullable id.
/// </summary>
public record ReplaceOldSolution(
    Guid NewFolderId,
    Guid OldFolderId,
    bool ExistingModelProcessed,
    Guid? CloneTempFolderId,
    DeploymentInfo DeploymentInfo) : ISolutionUpgradeDeploymentState;

public record CleanUpTempFolder(
    Guid NewFolderId,
    Guid OldFolderId,
    bool ExistingModelProcessed,
    DeploymentInfo DeploymentInfo) : ISolutionUpgradeDeploymentState;

public static class SolutionFolderStateExtensions
{
    public static T Match<T>(
        this ISolutionUpgradeDeploymentState state,
        Func<Uninitialized, T> uninitialized,
        Func<ImportInProgress, T> importInProgress,
        Func<UpgradeConfiguringNewModel, T> upgradeInProgress,
        Func<ReplaceOldSolution, T> replaceOldSolutionMovingNewModelToExistingFolder,
        Func<CleanUpTempFolder, T> removingTempFolder,
        Func<Complete, T> complete)
    {
        // Type patterns never match null, so a null state reaches the discard arm and throws
        // ArgumentOutOfRangeException, as does any implementation of the interface not listed
        // here.
        return state switch
        {
            Uninitialized i => uninitialized(i),
            ImportInProgress i => importInProgress(i),
            UpgradeConfiguringNewModel i => upgradeInProgress(i),
            ReplaceOldSolution i => replaceOldSolutionMovingNewModelToExistingFolder(i),
            CleanUpTempFolder i => removingTempFolder(i),
            Complete i => complete(i),
            _ => throw new ArgumentOutOfRangeException(nameof(state)),
        };
    }

    public static void Switch(
        this ISolutionUpgradeDeploymentState state,
        Action<Uninitialized> uninitialized,
        Action<ImportInProgress> importInProgress,
        Action<UpgradeConfiguringNewModel> upgradeInProgress,
        Action<ReplaceOldSolution> replaceOldSolutionMovingNewModelToExistingFolder,
        Action<CleanUpTempFolder> removingTempFolder,
        Action<Complete> complete)
    {
        // The dummy ints produced by the wrapped actions are discarded, so Switch keeps Match's
        // dispatch and its exception for unknown or null states.
        state.Match(
            ToFunc(uninitialized),
            ToFunc(importInProgress),
            ToFunc(upgradeInProgress),
            ToFunc(replaceOldSolutionMovingNewModelToExistingFolder),
            ToFunc(removingTempFolder),
            ToFunc(complete));
    }

    /// <summary>
    /// For example, a ReplaceOldSolution state yields SolutionUpgradeProgress.ReplacingOldSolution,
    /// while Uninitialized reports Preparing.
    /// </summary>
    public static SolutionUpgradeProgress ToProgressEnum(
        this ISolutionUpgradeDeploymentState state)
    {
        return state.Match(
            _ => SolutionUpgradeProgress.Preparing,
            _ => SolutionUpgradeProgress.ImportingSolution,
            _ => SolutionUpgradeProgress.ConfiguringNewModel,
            _ => SolutionUpgradeProgress.ReplacingOldSolution,
            _ => SolutionUpgradeProgress.CleanUp,
            _ => SolutionUpgradeProgress.Complete);
    }

    /// <summary>
    /// Adapts an Action to a Func that returns a throwaway 0, because Match requires every handler
    /// to produce a value of one type.
    /// </summary>
    internal static Func<T, int> ToFunc<T>(Action<T> action)
    {
        return x =>
        {
            action(x);
            return 0;
        };
    }
}
