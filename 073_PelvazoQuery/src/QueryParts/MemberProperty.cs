/*
 * Represents a property of a level or attribute, such as a column under [Measures]. It is stored
 * by level unique name plus property name. The caption starts from a formatted level and property
 * text. When the cube knows the level, the caption is rebuilt from the dimension caption and the
 * property or level caption; when it does not, the key attribute of that name is used. Member
 * properties are always reported invalid in a sub-cube.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace Pelvazo.Query.QueryParts
{
	[Serializable]
	[DebuggerDisplay("Member Property: {LevelUniqueName,nq}.{PropertyName,nq}")]
	[PreviousTypeName("Pelvazo.Olap.Query.MemberProperty, GarmeFen.Resources")]
	public class MemberProperty : SetComponentBase, IColumn, ISchemaPart
	{
		/// <summary>
		/// The XML element name shows that this value may hold either a level or an attribute
		/// unique name, and the GetKeyAttribute fallback relies on that.
		/// </summary>
		[XmlElement(ElementName = "LevelOrAttributeUniqueName")]
		public string LevelUniqueName { get; set; }

		public override bool IsCubeConcept { get { return true; } }

		public String PropertyName { get; set; }

		public override List<string> Dimensionality
		{
			// A new list is returned on each read, so the dimensionality stays fixed at
			// [Measures].
			get { return new List<string>(1){ "[Measures]" }; }
		}

		public MemberProperty()
		{
		}

		public MemberProperty(string levelUniqueName, string propertyName)
		{
			LevelUniqueName = levelUniqueName;
			PropertyName = propertyName;
		}

		public override T Accept<T>(IQueryPartVisitor<T> visitor)
		{
			return visitor.MemberProperty(this);
		}

		public override String Caption
		{
			get
			{
				// When neither a user name nor a cube caption applies, the caption is formatted
				// from the trimmed level name and the property name.
				return Name.NullIfEmptyOrEquals(QueryPartText.Label_Untitled)?.Value ??
				       CubeObjectCaption.NullIfEmpty()?.Value ??
				       QueryPartText.MemberPropertyCaption.FormatWith(UniqueNameHelper.TrimToName(LevelUniqueName), PropertyName);
			}
		}

		/// <summary>
		/// Stores the model caption specified by the schema caption configuraiton
		/// and is used to populate the displayed caption. Whereas <see cref="QueryObjectBase.Name"/>
		/// stores the user-specified name.
		/// </summary>
		public LocalizableString CubeObjectCaption { get; set; }

		#region ISchemaPart Members

		public T Accept<T>(ISchemaPartVisitor<T> visitor)
		{
			return visitor.MemberProperty( this );
		}

		public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			if (CubeObjectCaption.IsNullOrEmpty())
				CubeObjectCaption = new LocalizableString(QueryPartText.MemberPropertyCaption.FormatWith(UniqueNameHelper.TrimToName(LevelUniqueName), PropertyName));

			// When the name resolves to a level, the caption text is overwritten on every update;
			// otherwise the name is treated as an attribute.
			var level = cubeDef.GetLevel(LevelUniqueName);
			if (level != null)
			{
				var levelProp = cubeDef.GetMemberProperty( LevelUniqueName, PropertyName );

				var dimensionName = cubeDef.GetDimension( level.DimensionUniqueName ).Caption;
				// The second format slot gets the property's own caption when the cube has it, and
				// otherwise falls back to the level's caption.
				var levelName = levelProp != null ? levelProp.Caption : level.Caption;

				CubeObjectCaption.Value = QueryPartText.MemberPropertyCaption.FormatWith(dimensionName, levelName);;
			}
			else
				this.UpdateCaptionFromCubeObject(cubeDef.GetKeyAttribute(LevelUniqueName));
		}

		public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			// The description starts empty rather than from a name, and then receives the key
			// attribute and the member property, in that order.
			if (Description.IsNullOrEmpty())
				Description = new LocalizableString();
			this.UpdateDescriptionFromCubeObject(cubeDef.GetKeyAttribute(LevelUniqueName));
			this.UpdateDescriptionFromCubeObject(cubeDef.GetMemberProperty(LevelUniqueName, PropertyName));
		}

		public override bool IsInvalidInSubCube(ICubeDefinition cubeDef)
		{
			// This holds for every cube definition, whatever the property.
			return true;
		}

		#endregion
	}
}
