/*
 * A UI graphic that draws nothing: OnPopulateMesh leaves the mesh empty, yet as a MaskableGraphic
 * it can still take raycasts.
 */
namespace UnityEngine.UI
{
    public class Empty4Raycast : MaskableGraphic
    {
        protected Empty4Raycast()
        {
            useLegacyMeshGeneration = false;
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
        }
    }
}
