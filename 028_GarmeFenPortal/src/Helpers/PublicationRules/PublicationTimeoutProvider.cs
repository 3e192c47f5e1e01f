/*
 * Converts the configured minute count into a TimeSpan on each read; a value of 90 gives 1 hour 30
 * minutes.
 */
using Autofac.AttributeExtensions;
using System;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers.PublicationRules;

[SingleInstance(As = [typeof(IPublicationTimeoutProvider)])]
public class PublicationTimeoutProvider(PublicationTimeoutMinutes publicationTimeoutMinutes) : IPublicationTimeoutProvider {
	public TimeSpan Timeout => TimeSpan.FromMinutes(publicationTimeoutMinutes.Value);
}
