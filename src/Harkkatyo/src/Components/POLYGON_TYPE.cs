/*
 * Internal enum naming two polygon kinds: triangles and quads.
 */
using Jypeli;

namespace Harkkatyo.src.Components
{
    enum POLYGON_TYPE
    {
        TRIANGLE,
        QUAD
    }   
}
