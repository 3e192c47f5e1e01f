/*
 * Autofac module holding the registrations for processing one queued publication. It captures the
 * publication and a messenger factory, and registers a theme manager, a messenger and a user
 * provider tied to that publication. It then wires a decorated processor chain for each
 * publication kind, plus decorated builders for the email, Slack and folder kinds. Each chain
 * pairs a kind-specific processor with the same retrying, auditing, failure-handling and context
 * wrappers. The builders add log capture and a time limit.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.Themes;
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Persistence;
using GarmeFen.Portal.Helpers.ExportCellLimits;

namespace GarmeFen.Portal.Helpers.PublicationRules;

public class PublicationProcessingModule(IMessengerFactory messengerFactory, IQueuedPublication publication) : Module {
	protected override void Load(ContainerBuilder builder) {
		// This is registered as a delegate, so the organization lookup and theme manager creation
		// run on first resolve rather than at Load. At that point the cast needs OrganizationId to
		// hold a Guid.
		builder.Register(c => c.Resolve<GarmeFen.Resources.Themes.IThemeManagerFactory>().Create(c.Resolve<IOrganizations>().GetOrganization((Guid)publication.OrganizationId))).As<IThemeManager>();
		// Evaluated once at Load: the messenger is bound to this publication's task id, and the
		// same instance is returned on every resolve.
		builder.RegisterInstance(messengerFactory.ForTask(publication.TaskId)).As<IMessenger>();
		// The user provider is fixed to the resource security in the publication's context config,
		// which is built once when the module loads.
		builder.RegisterInstance(new SpecifiedUserProvider(publication.BuildContextConfig().ResourceSecurity)).As<IUserProvider>();

		// The first type is the concrete processor and the rest are wrappers;
		// FailedPublicationHandler, for one, takes the processor it wraps as a constructor
		// argument. Real and test email publications share EmailPublicationProcessor and differ
		// only in the item type.
		builder.RegisterDecorated<IWorkItemProcessor<QueuedEmailPublication>>(
			typeof(EmailPublicationProcessor),
			typeof(RetryingWorkItemProcessor<QueuedEmailPublication>),
			typeof(AuditingPublicationProcessor<QueuedEmailPublication>),
			typeof(FailedPublicationHandler<QueuedEmailPublication>),
			typeof(PublicationContextProcessor<QueuedEmailPublication>)).As<IWorkItemProcessor<QueuedEmailPublication>>();
		builder.RegisterDecorated<IWorkItemProcessor<QueuedTestEmailPublication>>(
			typeof(EmailPublicationProcessor),
			typeof(RetryingWorkItemProcessor<QueuedTestEmailPublication>),
			typeof(AuditingPublicationProcessor<QueuedTestEmailPublication>),
			typeof(FailedPublicationHandler<QueuedTestEmailPublication>),
			typeof(PublicationContextProcessor<QueuedTestEmailPublication>)).As<IWorkItemProcessor<QueuedTestEmailPublication>>();

		// Unlike email, folder publications use separate processors for real and test runs.
		builder.RegisterDecorated<IWorkItemProcessor<QueuedFolderPublication>>(
			typeof(FolderPublicationProcessor),
			typeof(RetryingWorkItemProcessor<QueuedFolderPublication>),
			typeof(AuditingPublicationProcessor<QueuedFolderPublication>),
			typeof(FailedPublicationHandler<QueuedFolderPublication>),
			typeof(PublicationContextProcessor<QueuedFolderPublication>)).As<IWorkItemProcessor<QueuedFolderPublication>>();
		builder.RegisterDecorated<IWorkItemProcessor<QueuedTestFolderPublication>>(
			typeof(FolderTestPublicationProcessor),
			typeof(RetryingWorkItemProcessor<QueuedTestFolderPublication>),
			typeof(AuditingPublicationProcessor<QueuedTestFolderPublication>),
			typeof(FailedPublicationHandler<QueuedTestFolderPublication>),
			typeof(PublicationContextProcessor<QueuedTestFolderPublication>)).As<IWorkItemProcessor<QueuedTestFolderPublication>>();

		// Slack follows the folder pattern, with its own test processor.
		builder.RegisterDecorated<IWorkItemProcessor<QueuedSlackPublication>>(
			typeof(SlackPublicationProcessor),
			typeof(RetryingWorkItemProcessor<QueuedSlackPublication>),
			typeof(AuditingPublicationProcessor<QueuedSlackPublication>),
			typeof(FailedPublicationHandler<QueuedSlackPublication>),
			typeof(PublicationContextProcessor<QueuedSlackPublication>)).As<IWorkItemProcessor<QueuedSlackPublication>>();
		builder.RegisterDecorated<IWorkItemProcessor<QueuedTestSlackPublication>>(
			typeof(SlackTestPublicationProcessor),
			typeof(RetryingWorkItemProcessor<QueuedTestSlackPublication>),
			typeof(AuditingPublicationProcessor<QueuedTestSlackPublication>),
			typeof(FailedPublicationHandler<QueuedTestSlackPublication>),
			typeof(PublicationContextProcessor<QueuedTestSlackPublication>)).As<IWorkItemProcessor<QueuedTestSlackPublication>>();

		// Builders are registered for the email, Slack and folder item types only; the test item
		// types get none here.
		builder.RegisterDecorated<IPublicationBuilder<QueuedEmailPublication, Core.ContentBasedEmailInfo>>(
			typeof(EmailPublicationBuilder),
			typeof(LogCapturingPublicationBuilder<QueuedEmailPublication, Core.ContentBasedEmailInfo>),
			typeof(TimeLimitedPublicationBuilder<QueuedEmailPublication, Core.ContentBasedEmailInfo>)).As<IPublicationBuilder<QueuedEmailPublication, Core.ContentBasedEmailInfo>>();
		builder.RegisterDecorated<IPublicationBuilder<QueuedSlackPublication, SlackMessage>>(
			typeof(SlackPublicationBuilder),
			typeof(LogCapturingPublicationBuilder<QueuedSlackPublication, SlackMessage>),
			typeof(TimeLimitedPublicationBuilder<QueuedSlackPublication, SlackMessage>)).As<IPublicationBuilder<QueuedSlackPublication, SlackMessage>>();
		builder.RegisterDecorated<IPublicationBuilder<QueuedFolderPublication, IEnumerable<Core.Resources.IFile>>>(
			typeof(FolderPublicationBuilder),
			typeof(LogCapturingPublicationBuilder<QueuedFolderPublication, IEnumerable<Core.Resources.IFile>>),
			typeof(TimeLimitedPublicationBuilder<QueuedFolderPublication, IEnumerable<Core.Resources.IFile>>)).As<IPublicationBuilder<QueuedFolderPublication, IEnumerable<Core.Resources.IFile>>>();
	}
}
