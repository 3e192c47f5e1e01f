/*
 * Produces the fixed error configuration used for cube processing. Missing keys are ignored and
 * error logging is stopped, with no error limit set.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
	[SingleInstance(As =new [] { typeof(IErrorConfigurationGenerator)})]
	class ErrorConfigurationGenerator : IErrorConfigurationGenerator
	{
		// KeyErrorLimit is -1, which Analysis Services treats as no limit on key errors.
		public ErrorConfiguration Generate()
		{
			return new ErrorConfiguration
						{
							KeyNotFound = KeyNotFoundAction.IgnoreError,
              				KeyErrorLimitAction = KeyErrorLimitAction.StopLogging,
              				KeyErrorLimit = -1
						};
		}
	}
}
