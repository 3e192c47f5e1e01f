/*
 * Wraps the AMO GetProcessXmla extension in an injectable single-instance service, so the cube
 * processor can request process commands for any major object and process type.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = new[] { typeof(IAnalysisServicesProcessXmlaProvider) })]
    public class AnalysisServicesProcessXmlaProvider : IAnalysisServicesProcessXmlaProvider
    {
        public string GetProcessXmla([NotNull] IMajorObject cubeObject, ProcessType processType)
        {
            return cubeObject.GetProcessXmla(processType);
        }
    }
}
