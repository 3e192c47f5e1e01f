/*
 * A security role and its member list.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security
{
    public class Role : NamedObject
    {
        public Role()
        {
            // Each new Role starts with an annotation marking it as created by the modeller;
            // assigning Annotations later replaces this array rather than adding to it.
            Annotations = new []
            {
                new Annotation
                {
                    Name = Annotation.IsCreatedByModeller,
                    Value = new AnnotationValue
                    {
                        BooleanValue = true
                    }
                }
            };
        }

        [XmlArray("Members")]
        [XmlArrayItem("Member")]
        public Member[] Members { get; set; }
    }
}
