// Stand-in for the Unity components the scripts touch beside physics: Camera (its depth texture
// mode), Animator (keeps the state played), Renderer and Material (a colour). Nothing is drawn.
namespace UnityEngine
{
    public enum DepthTextureMode
    {
        None,
        Depth
    }

    public sealed class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode;
    }

    public sealed class Animator : Behaviour
    {
        public string PlayedState { get; private set; }

        public void Play(string stateName)
        {
            PlayedState = stateName;
        }
    }

    public sealed class Material
    {
        public Color color = Color.white;
    }

    // Each renderer has a material of its own, as Renderer.material gives in Unity.
    public sealed class Renderer : Component
    {
        private Material ownMaterial;

        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = new Material()); }
        }
    }
}
