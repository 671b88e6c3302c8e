/*
 * Internal enum for the four directions: left, right, up, down.
 */
namespace Harkkatyo.src.Scenes.Parts
{
     enum Orientation
    {
        LEFT,
        RIGHT,
        UP,
        DOWN
    };
}
