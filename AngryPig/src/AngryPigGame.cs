/*
 * Runs a slingshot physics level: LoadContent builds a Farseer world from a loaded level
 * description, Update turns mouse drags into a launch of the pig body and steps the simulation,
 * and Draw renders every body at its simulated position. Positions are kept in physics units and
 * converted to and from view pixels with ViewToPhysics and PhysicsToView at each boundary. The
 * bricks and birds lists are shared with the contact callback, which removes birds from both the
 * list and the world during a step, so Draw only ever sees surviving birds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using AngryPig.Data;

namespace AngryPig
{
    public partial class AngryPigGame : Game
    {
        static AngryPigGame()
        {
            // Launch point in view pixels; every drag, clamp and reset is measured from here.
            PivotPoint = new Vector2(70f, 385f);
        }

        public AngryPigGame()
        {
            bricks = new List<Body>();
            birds = new List<Body>();
            graphics = new GraphicsDeviceManager(this);
            // The 800x480 size matches the ground position in LoadContent and the bounds used by
            // IsOutsideBounds.
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 480;
            this.IsMouseVisible = true;

            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            background = Content.Load<Texture2D>("Textures/Background");
            pigTexture = Content.Load<Texture2D>("Textures/Pig");
            brickTexture = Content.Load<Texture2D>("Textures/Brick");
            birdTexture = Content.Load<Texture2D>("Textures/Bird");
            level = Content.Load<LevelInfo>("Levels/Level");
            // A global Farseer setting, set before the world is built, giving the solver more
            // passes per step to push stacked bricks apart.
            FarseerPhysics.Settings.PositionIterations = 100;
            // Positive Y is down on screen, so gravity points along +Y.
            world = new World(Vector2.UnitY * 9.8f);
            // Every solved contact now reports its impulses to PostSolveDelegate, which is how
            // birds get destroyed.
            world.ContactManager.PostSolve = PostSolveDelegate;

            foreach (OrientedBox brick in level.Bricks)
            {
                Body body = BodyFactory.CreateRectangle(world,
                    brick.Size.X * ViewToPhysics, brick.Size.Y
                    * ViewToPhysics, 1f);
                body.BodyType = BodyType.Dynamic;
                body.Position = brick.Position * ViewToPhysics;
                body.Restitution = 0.2f;
                body.Friction = 0.8f;
                // Draw casts UserData back to OrientedBox to scale the brick texture to the
                // brick's pixel size.
                body.UserData = brick;
                bricks.Add(body);
            }
            foreach (Vector2 position in level.Birds)
            {
                Body body = BodyFactory.CreateCircle(world,
                    0.3f, 1f);
                body.BodyType = BodyType.Dynamic;
                body.Position = position * ViewToPhysics;
                body.Restitution = 0.2f;
                body.Friction = 0.8f;

                birds.Add(body);
            }
            pig = BodyFactory.CreateCircle(world, 0.3f, 1f);
            // Static, so gravity cannot move it while it waits at the launch point; Update makes
            // it dynamic on release.
            pig.BodyType = BodyType.Static;
            pig.Position = PivotPoint * ViewToPhysics;
            pig.Restitution = 0.2f;
            pig.Friction = 0.8f;
            Body ground = BodyFactory.CreateRectangle(world,
                16f, 0.4f, 1f);
            ground.BodyType = BodyType.Static;
            // Centred on the bottom edge of the 800-pixel-wide screen, so half its thickness lies
            // below the view.
            ground.Position = new Vector2(400, 480) * ViewToPhysics;
        }

        protected override void Update(GameTime gameTime)
        {
            GamePadState state = GamePad.GetState(PlayerIndex.One);
            if (state.Buttons.Back == ButtonState.Pressed)
                this.Exit();
            MouseState mouseState = Mouse.GetState();
            if(mouseState.LeftButton == ButtonState.Pressed
                && pig.BodyType == BodyType.Static)
            {
                // While the button is held, the pig follows the cursor but stays on a ring 10 to
                // 60 pixels from the launch point, or on it when the cursor is exactly there.
                pig.Position = ClampPosition(new Vector2(mouseState.X,mouseState.Y)) * ViewToPhysics;
            }
            // Detects the release edge by comparing with last frame's state, which is why
            // mouseStateLastFrame is only updated after these checks.
            if (mouseState.LeftButton == ButtonState.Released
                && mouseStateLastFrame.LeftButton == ButtonState.Pressed
                 && pig.BodyType == BodyType.Static)
            {
                pig.Position = ClampPosition(new Vector2(mouseState.X, mouseState.Y)) * ViewToPhysics;
                pig.BodyType = BodyType.Dynamic;
                // Offset from pig to launch point in pixels, so pulling left fires right; a pig at
                // (20,385) gives (50,0) and an impulse of (5,0).
                Vector2 velocity = PivotPoint - pig.Position *
                    PhysicsToView;
                pig.ApplyLinearImpulse(velocity * 0.1f);
            }
            // Resets a launched pig once it sleeps or leaves the bounds; Space resets it in any
            // state, even mid-drag.
            if ((mouseState.LeftButton == ButtonState.Released
                && pig.BodyType == BodyType.Dynamic && (!pig.Awake
                || IsOutsideBounds(pig.Position * PhysicsToView)))
                || Keyboard.GetState().IsKeyDown(Keys.Space))
            {
                pig.Position = PivotPoint * ViewToPhysics;
                pig.BodyType = BodyType.Static;
            }
            mouseStateLastFrame = mouseState;
            // Caps the step at 1/30 s, so a slow 0.1 s frame advances physics only 1/30 s.
            world.Step(Math.Min((float)gameTime.ElapsedGameTime.TotalSeconds, (1f /
                30f)));
            base.Update(gameTime);
        }

        private void PostSolveDelegate(Contact contact,
            ContactConstraint impulse)
        {
            // Takes the strongest normal impulse among the contact's manifold points.
            float maxImpulse = 0;
            for (int i = 0; i < impulse.Manifold.PointCount; ++i)
                maxImpulse = Math.Max(maxImpulse,
                    impulse.Manifold.Points[i].NormalImpulse);
            // Only birds are removed; if both bodies are birds, both go.
            if (maxImpulse > 2f)
            {
                if (birds.Contains(impulse.BodyA))
                {
                    birds.Remove(impulse.BodyA);
                    world.RemoveBody(impulse.BodyA);
                }
                if (birds.Contains(impulse.BodyB))
                {
                    birds.Remove(impulse.BodyB);
                    world.RemoveBody(impulse.BodyB);
                }
            }
        }

        private Vector2 ClampPosition(Vector2 position)
        {
            Vector2 v = PivotPoint - position;
            // Rescales the offset into the 10 to 60 pixel range: a cursor at (0,385) is 70 away,
            // so scale is 60/70 and the result is (10,385). A zero offset has no direction and
            // stays on the launch point.
            if (v == Vector2.Zero)
                return PivotPoint;
            float scale = MathHelper.Clamp(v.Length(), 10f, 60f) / v.Length();
            v.X *= scale;
            v.Y *= scale;
            return PivotPoint - v;
        }
        private bool IsOutsideBounds(Vector2 position)
        {
            // Covers x from -100 to 899 and y from -100 to 499, a 100-pixel margin on three sides
            // but only 20 below the screen.
            return !new Rectangle(-100, -100, 1000,
                600).Contains(new Point((int)position.X,
                (int)position.Y));
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            spriteBatch.Begin();
            spriteBatch.Draw(background,
                GraphicsDevice.Viewport.Bounds, Color.White);
            foreach (Body body in bricks)
            {
                // Origin at the texture centre makes rotation pivot on the body centre; the scale
                // stretches the texture to the brick's stored size.
                spriteBatch.Draw(brickTexture, body.Position *
                    PhysicsToView, null, Color.White, body.Rotation, new
                    Vector2(brickTexture.Width * 0.5f, brickTexture.Height *
                    0.5f), new
                    Vector2(((OrientedBox)body.UserData).Size.X /
                    brickTexture.Width, ((OrientedBox)body.UserData).Size.Y /
                    brickTexture.Height), SpriteEffects.None, 0);
            }
            foreach (Body body in birds)
            {
                // Birds are drawn 30 pixels across whatever the texture size.
                spriteBatch.Draw(birdTexture, body.Position *
                    PhysicsToView, null, Color.White, body.Rotation, new
                    Vector2(birdTexture.Width * 0.5f, birdTexture.Height *
                    0.5f), new Vector2(30f / birdTexture.Width, 30f /
                    birdTexture.Height), SpriteEffects.None, 0);
            }

            spriteBatch.Draw(pigTexture, pig.Position * PhysicsToView,
                null, Color.White, pig.Rotation, new
                Vector2(pigTexture.Width * 0.5f, pigTexture.Height * 0.5f),
                new Vector2(30f / pigTexture.Width, 30f /
                pigTexture.Height), SpriteEffects.None, 0);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
