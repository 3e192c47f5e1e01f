/*
 * Serializable measure group record; its constructor passes the name to the base as the unique
 * name, along with the caption and description, and adds nothing else.
 */
namespace Pelvazo.CubeModel {
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.Query.CubeModel;

    [Serializable]
    public class PelvazoMeasureGroup : PelvazoUniqueNameCubeObject<IPelvazoMeasureGroup>,
                                   IPelvazoMeasureGroup {
        [ForXmlSerializationOnly]
        public PelvazoMeasureGroup() {
        }

        public PelvazoMeasureGroup(string name, string caption, string description) : base(name, caption, description) {
        }
    }
}
