/*
 * Defines a message-only exception named for template rendering failures.
 */
using System;

namespace ObmeDor.CalculationTemplates
{
	public class RenderingCalculationTemplateException : Exception
	{
		public RenderingCalculationTemplateException(string message)
			: base(message)
		{
		}
	}
}
