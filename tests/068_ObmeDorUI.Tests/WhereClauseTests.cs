/*
 * Builds WhereClause objects from OData $filter strings against a small in-memory EDM model with
 * one Sales entity type and set. The tests check the SQL text and parameters that come out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;
using ObmeDor.UI.OData;
using ObmeDor.UI.OData.MsSql;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class WhereClauseTests
    {
        // A time literal in $filter is bound as the same time of day.
        [Fact]
        public void A_time_literal_is_bound_as_the_same_time_of_day()
        {
            var where = Where("StartTime eq 14:30:15");

            // The time literal becomes a single parameter holding a TimeSpan, not a text value.
            Assert.Equal(new TimeSpan(14, 30, 15), where.Parameters.Single().Value);
        }

        // OData's indexof counts from zero and gives -1 when the text is not found; CHARINDEX counts from one.
        [Fact]
        public void Indexof_counts_from_zero_as_OData_does()
        {
            var where = Where("indexof(Name, 'a') eq 0");

            // CHARINDEX takes the search text first and the column second. Subtracting 1 turns its
            // 1-based position into OData's 0-based one, and its 0 for not found into -1. Both
            // literals become the parameters @p0 and @p1.
            Assert.Equal("WHERE ((CHARINDEX(@p0, [Name]) - 1) = @p1)", where.ToString());
        }

        /// <summary>
        /// Id is the key, Name a string and StartTime a TimeOfDay property, which gives the filters
        /// a text column for indexof and a time column for the literal.
        /// </summary>
        static WhereClause Where(string filter)
        {
            var model = new EdmModel();
            var entityType = new EdmEntityType("Warehouse", "Sales");
            entityType.AddKeys(entityType.AddStructuralProperty("Id", EdmPrimitiveTypeKind.Int32, false));
            entityType.AddStructuralProperty("Name", EdmPrimitiveTypeKind.String);
            entityType.AddStructuralProperty("StartTime", EdmPrimitiveTypeKind.TimeOfDay);
            model.AddElement(entityType);
            var container = new EdmEntityContainer("Warehouse", "Container");
            var entitySet = container.AddEntitySet("Sales", entityType);
            model.AddElement(container);

            // The parser sees only the $filter option. ParseFilter binds it against the model, so
            // StartTime's TimeOfDay type decides how 14:30:15 is read.
            var parser = new ODataQueryOptionParser(model, entityType, entitySet, new Dictionary<string, string> { ["$filter"] = filter });
            return WhereClause.Build(new EdmModelMapping(), entityType, parser.ParseFilter());
        }
    }
}
