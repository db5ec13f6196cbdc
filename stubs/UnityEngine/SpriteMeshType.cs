// Stands for UnityEngine's SpriteMeshType (the mesh Sprite.Create builds; no rendering here).
namespace UnityEngine
{
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }
}
