/*
 * Turns a PreviewErrors value into a single text message. A bootstrap warehouse error wins
 * outright and its message is returned alone. Otherwise, the messages for pipeline errors come
 * first and those for process script errors follow. They are joined with Environment.NewLine. All
 * wording comes from the supplied provider, so this class only decides which errors are reported
 * and in what order.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Preview
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Autofac.AttributeExtensions;

  using Pelvazo.Text;

  using ITableId = ObmeDor.SqlGraph.ITableId;

  using IPipeline = ObmeDor.Core.DomainModel.Pipelines.IPipeline;

  [SingleInstance(As = new[] { typeof(IPreviewErrorsMessageGenerator) })]
  public class PreviewErrorsMessageGenerator : IPreviewErrorsMessageGenerator
  {

    /// <summary>
    /// Create a message describing errors in generating a preview.
    /// </summary>
    /// <param name="errors">The <see cref="PreviewErrors"/> knowing what errors occurred.</param>
    /// <param name="previewErrorMessageProvider">The message template provider.</param>
    /// <returns>A message with one line per-error.</returns>
    public string CreateMessage(PreviewErrors errors, IPreviewErrorMessageProvider previewErrorMessageProvider)
    {
      // A bootstrap failure returns at once, so any pipeline or script errors in the same value
      // are left out of the message.
      if (errors.BootstrapWarehouseError != null)
      {
        return previewErrorMessageProvider.GetBootstrapWarehouseErrorMessage(errors.BootstrapWarehouseError);
      }

      // Both sequences are lazy, so the provider is called only while the join walks them,
      // pipeline errors first.
      return GetErrorMessages(errors.PipelineErrors, previewErrorMessageProvider)
        .Concat(GetErrorMessages(errors.ProcessScriptErrors, previewErrorMessageProvider))
        .Join(Environment.NewLine);
    }

    // One pipeline error can yield up to four lines in a fixed order: loader data source, loader
    // warehouse, step, then finalize. An entry with all four null yields none.
    private static IEnumerable<string> GetErrorMessages(
      IEnumerable<PipelinePreviewError> previewErrors,
      IPreviewErrorMessageProvider previewErrorMessageProvider)
    {
      foreach (var error in previewErrors)
      {
        if (error.LoaderDataSourceError != null)
        {
          yield return previewErrorMessageProvider.GetLoaderDataSourceErrorMessage(
            error.Pipeline,
            error.LoaderDataSourceError);
        }

        if (error.LoaderWarehouseError != null)
        {
          yield return previewErrorMessageProvider.GetLoaderWarehouseErrorMessage(
            error.Pipeline,
            error.LoaderWarehouseError);
        }

        if (error.StepError != null)
        {
          yield return previewErrorMessageProvider.GetStepErrorMessage(
            error.Pipeline,
            error.StepError);
        }

        if (error.FinalizeError != null)
        {
          yield return previewErrorMessageProvider.GetFinalizeErrorMessage(
            error.Pipeline,
            error.FinalizeError);
        }
      }
    }

    // The overload is chosen by element type, ProcessScriptPreviewError here and
    // PipelinePreviewError above.
    private static IEnumerable<string> GetErrorMessages(
      IEnumerable<ProcessScriptPreviewError> processScriptPreviewErrors,
      IPreviewErrorMessageProvider previewErrorMessageProvider)
    {
      // Each script error gives exactly one line, in input order, carrying the script name,
      // statement number and error text.
      return processScriptPreviewErrors.Select(
        e =>
        {
          return previewErrorMessageProvider.GetProcessScriptErrorMessage(e.ScriptName, e.StatementNumber, e.Error);
        });
    }

  }
}
