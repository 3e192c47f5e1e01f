// Plain stand-in for AMO (Microsoft.AnalysisServices), which isn't served: a cube's perspectives,
// the members 030's ASServer calls (Cube.Perspectives, FindByName, Perspective.Parent). No SSAS
// is here, so the model is only what the caller puts in memory.
namespace Microsoft.AnalysisServices
{
    public partial class Cube
    {
        private ModelComponentCollection<Perspective> _perspectives;

        public ModelComponentCollection<Perspective> Perspectives =>
            _perspectives ?? (_perspectives = new ModelComponentCollection<Perspective>(this));
    }

    /// <summary>A named view of a cube; its parent is the cube.</summary>
    public partial class Perspective : MajorObject
    {
        public new Cube Parent => (Cube)base.Parent;
    }
}
