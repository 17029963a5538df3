using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AngryPig.Data
{
    /// <summary>
    /// A level as Content/Levels/Level.xml describes it, in view pixels.
    /// </summary>
    public class LevelInfo
    {
        public List<OrientedBox> Bricks;
        public List<Vector2> Birds;
    }

    /// <summary>
    /// A brick: its centre and its size, in view pixels.
    /// </summary>
    public class OrientedBox
    {
        public Vector2 Position;
        public Vector2 Size;
    }
}
