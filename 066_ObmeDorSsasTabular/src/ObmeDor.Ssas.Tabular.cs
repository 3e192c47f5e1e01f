/*
 * Builds Tabular AMO `Server` connections by handing the shared AMO connection factory the Tabular
 * `Server` type, and keeps key/value annotations on a Tabular database's model. These annotations
 * record the owner Id that created the model, the last processing time and the published model
 * version. Each annotator write method changes `db.Model.Annotations` in memory and then calls
 * `db.Update` with `ExpandFull` to save the change to the server. Every write method except
 * `CreateModelWithPelvazoAnnotation` reads `db.Model` without a null check, so the database must
 * already have a model.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using Microsoft.AnalysisServices.Tabular;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;
using Annotation = Microsoft.AnalysisServices.Tabular.Annotation;

namespace ObmeDor.Ssas.Tabular
{
	[SingleInstance(As = new[] { typeof(ITabularServerConnectionFactory) })]
	public class TabularServerConnectionFactory : ITabularServerConnectionFactory
	{
		private readonly IAmoServerConnectionFactory amoServerConnectionFactory;
		public TabularServerConnectionFactory(IAmoServerConnectionFactory inner)
		{
			amoServerConnectionFactory = inner;
		}

		// Passes the connection info straight through, choosing the Tabular `Server` type for the
		// generic factory.
		public Server Create(IAnalysisServicesServerConnectionInfo connectionInfo)
		{
			return amoServerConnectionFactory.Create<Server>(connectionInfo);
		}

		// Same as the other overload, but also passes the session id through to the inner factory.
		public Server Create(IAnalysisServicesServerConnectionInfo connectionInfo, string sessionId)
		{
			return amoServerConnectionFactory.Create<Server>(connectionInfo, sessionId);
		}
	}

	[SingleInstance(As = new[] { typeof(ITabularDatabaseAnnotator) })]
	public class TabularDatabaseAnnotator : ITabularDatabaseAnnotator
	{
		public const string PelvazoCreatedAnnotationKey = "PelvazoCreatedByModel";
		public const string PelvazoPublishedAnnotationKey = "PelvazoPublishedByModel";

		public const string PublishedVersionPrefix = "Published Version: ";

		public void CreateModelWithPelvazoAnnotation(Database db, IReadOnlyDatabaseOwner databaseOwner)
		{

			// Any model the database already had is replaced by a new one named after the owner's
			// database name.
			db.Model = new Model()
			{
				Name = databaseOwner.DatabaseName
			};

			db.Model.Annotations.Add(ModelAnnotation(PelvazoCreatedAnnotationKey, databaseOwner.Id.ToString()));
			// `ExpandFull` saves the model together with its child objects, including the
			// annotation added above.
			db.Update(UpdateOptions.ExpandFull);
		}

		private static Annotation ModelAnnotation(string name, string value)
		{
			return new Annotation()
		{
			Name = name,
			Value = value
		};
		}

		public void UpdatePelvazoAnnotationOnDatabase(Database db, IReadOnlyDatabaseOwner databaseOwner)
		{
			var mainModel = db.Model;
			// Acts as an upsert: the first lambda overwrites an existing created annotation with
			// the owner Id, and the second adds the annotation when none exists.
			mainModel.Annotations
				.Find(PelvazoCreatedAnnotationKey)
				.Maybe()
				.Do(a =>
				{
					a.Value = databaseOwner.Id.ToString(); 
				},
				() =>
				{
					mainModel.Annotations.Add(new Annotation()
					{
						Name = PelvazoCreatedAnnotationKey,
						Value = databaseOwner.Id.ToString()
					});
				});
			// The published annotation is removed only when its name is present.
			if (mainModel.Annotations
				.ContainsName(PelvazoPublishedAnnotationKey))
			{
				mainModel.Annotations.Remove(PelvazoPublishedAnnotationKey);
			}
			db.Update(UpdateOptions.ExpandFull);
		}

		public Maybe<Annotation> GetPelvazoAnnotationOnDataSource(Database db)
		{
			return db.Model?.Annotations.Find(PelvazoCreatedAnnotationKey);
		}

		private const string ProcessedTimePrefix = "Processed Time: ";
		public void SetLastProcessedTime(Database db, DateTime time)
		{
			var mainModel = db.Model;
			// Uses the same upsert pattern, so the last-processed annotation is never duplicated.
			mainModel.Annotations.Find(AnnotationNames.LastProcessedAnnotationName).Maybe().Do(a =>
			{
				a.Value = GetLastProcessedTimeAnnotationString(time);
			}, () =>
			{
				mainModel.Annotations.Add(ModelAnnotation(AnnotationNames.LastProcessedAnnotationName, GetLastProcessedTimeAnnotationString(time)));
			});
			db.Update(UpdateOptions.ExpandFull);
		}

		private static string GetLastProcessedTimeAnnotationString(DateTime time)
		{
			// The "O" format writes a round-trip ISO 8601 timestamp with fractional seconds and
			// the `DateTime` kind, and it follows the fixed prefix.
			return ProcessedTimePrefix + time.ToString("O");
		}

		public void SetPublishedModelVersion(Database db, DateTime modelVersion)
		{
			var mainModel = db.Model;
			mainModel.Annotations.Find(AnnotationNames.PublishedVersionAnnotationName).Maybe().Do(a =>
			{
				a.Value = GetPublishedVersionAnnotationString(modelVersion);
			}, () =>
			{
				mainModel.Annotations.Add(ModelAnnotation(AnnotationNames.PublishedVersionAnnotationName, GetPublishedVersionAnnotationString(modelVersion)));
			});
			db.Update(UpdateOptions.ExpandFull);
		}

		private static string GetPublishedVersionAnnotationString(DateTime modelVersion)
		{
			return PublishedVersionPrefix + modelVersion.ToString("O");
		}
	}
}
