/*
 * Exception whose message names the measure group whose DSV table could not be detected.
 */
using System;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class MeasureGroupDsvTableNotDetectedException : Exception
    {
        public MeasureGroupDsvTableNotDetectedException(string measureGroupName) : base($"Couldn't detect the DSV table for measure group: {measureGroupName}")
        {
        }
    }
}
