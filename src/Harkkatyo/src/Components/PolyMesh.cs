/*
 * Internal enum TYPE listing mesh primitives: triangles, quads or points.
 */
namespace Harkkatyo.src.Components
{
    enum TYPE
    {
        Triangles,
        Quads,
        Points
    }

}
