using System;
using System.Text.Json.Nodes;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.JsonPatching;
using GarmeFen.Core.Resources.Serialization.Attributes;
using Pelvazo.Primitives;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class CopilotModelPatcherTests
    {
        public class ItemId : TypedGuid
        {
            public ItemId(Guid value) : base(value) { }
        }

        public record Item([property: ObjectId] ItemId Id, string Name);

        public record Model(string Name, Item[] Items);

        private static readonly ItemId Orders = new(Guid.NewGuid());
        private static readonly Model Sales = new("Sales", [new Item(Orders, "Orders")]);

        [Fact]
        public void A_patch_changes_the_model_and_an_id_the_model_invented_is_renumbered()
        {
            var invented = Guid.NewGuid();
            var patched = new CopilotModelPatcher().ApplyPatch(Sales,
            [
                new JsonPatchOperation(JsonPatchOp.Replace, "/name", JsonValue.Create("Revenue")),
                new JsonPatchOperation(JsonPatchOp.Add, "/items/-", JsonNode.Parse($$"""{"id":"{{invented}}","name":"Returns"}""")),
            ]);

            Assert.Equal("Revenue", patched.Name);
            Assert.Equal(Orders, patched.Items[0].Id);
            Assert.Equal("Returns", patched.Items[1].Name);
            Assert.NotEqual(invented, patched.Items[1].Id.Value);
            Assert.NotEqual(Orders, patched.Items[1].Id);
        }

        [Fact]
        public void A_copied_object_id_and_a_missing_path_are_refused()
        {
            var patcher = new CopilotModelPatcher();
            Assert.Throws<InvalidToolUsageException>(() => patcher.ApplyPatch(Sales,
                [new JsonPatchOperation(JsonPatchOp.Copy, "/items/-", From: "/items/0")]));
            Assert.Throws<InvalidToolUsageException>(() => patcher.ApplyPatch(Sales,
                [new JsonPatchOperation(JsonPatchOp.Remove, "/items/3")]));
        }
    }
}
