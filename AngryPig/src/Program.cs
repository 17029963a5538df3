/*
 * Main creates one AngryPigGame, runs its loop until it exits, then disposes it; this part of the
 * class holds the scale between physics and view and the state its other parts share: graphics
 * resources, the level, the physics world, and the pig, brick and bird bodies.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using AngryPig.Data;

namespace AngryPig
{
    public static class Program
    {
        public static void Main()
        {
            using (var game = new AngryPigGame())
                game.Run();
        }
    }

    public partial class AngryPigGame
    {
        // 50 view pixels a physics unit: the 16-unit ground spans the 800-pixel screen and the
        // pig's 0.3-unit radius is 15 pixels.
        internal const float PhysicsToView = 50f;
        /// <summary>
        /// Multiplying a pixel length by this gives physics units: 15 pixels times 0.02 is the
        /// pig's 0.3-unit radius.
        /// </summary>
        internal const float ViewToPhysics = 1f / PhysicsToView;

        internal static readonly Vector2 PivotPoint;

        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private Texture2D background, pigTexture, brickTexture, birdTexture;
        internal LevelInfo level;
        internal World world;
        internal Body pig;
        internal List<Body> bricks, birds;
        private MouseState mouseStateLastFrame;
    }
}
