using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using Xunit;

namespace AngryPig.Tests
{
    /// <summary>
    /// Runs AngryPigGame as Program does, on the X display of the test run (xvfb-run), with the
    /// pointer and keys given by xdotool and a script called after each of the game's Updates.
    /// </summary>
    public class GameTests
    {
        private static readonly Vector2 OnPig = new Vector2(73f, 388f);

        private sealed class Script : GameComponent
        {
            private readonly Func<int, bool> step;
            private int frame;

            public Script(Game game, Func<int, bool> step) : base(game) { this.step = step; }

            public override void Update(GameTime gameTime)
            {
                if (!step(frame++))
                    Game.Exit();
            }
        }

        private static readonly List<AngryPigGame> Finished = new List<AngryPigGame>();

        private static int Run(AngryPigGame game, Func<int, bool> step)
        {
            int frames = 0;
            game.Components.Add(new Script(game, frame => { frames = frame; return step(frame); }));
            game.Run();
            // Kept from the collector: the finalizers of a game's window and device call SDL and X
            // on their own thread while the next game runs.
            Finished.Add(game);
            return frames;
        }

        private static void Xdotool(string args)
        {
            Process.Start("xdotool", args).WaitForExit();
            // Frames that catch up on lost time run with no event pump in between, so SDL would
            // see a press and release in such a run too late: it reads its events now.
            SDL_PumpEvents();
        }

        // Presses the left button on the pig, then moves the pointer to a window point; xdotool's
        // relative moves are what the game sees while the button is held.
        private static void Drag(AngryPigGame game, Vector2 to)
        {
            Rectangle window = game.Window.ClientBounds;
            Xdotool($"mousemove {window.X + OnPig.X} {window.Y + OnPig.Y} mousedown 1");
            Xdotool($"mousemove_relative -- {to.X - OnPig.X} {to.Y - OnPig.Y}");
        }

        private static Vector2 PigInView(AngryPigGame game)
        {
            return game.pig.Position * AngryPigGame.PhysicsToView;
        }

        [Fact]
        public void StartBuildsTheLevelAndBirdsRestUnharmed()
        {
            var game = new AngryPigGame();
            Run(game, frame => frame < 60);
            Assert.Equal(game.level.Bricks.Count, game.bricks.Count);
            Assert.Equal(game.level.Birds.Count, game.birds.Count);
            Assert.Equal(game.bricks.Count + game.birds.Count + 2, game.world.BodyList.Count);
            Assert.Equal(BodyType.Static, game.pig.BodyType);
            Assert.Equal(AngryPigGame.PivotPoint, PigInView(game));
        }

        [Fact]
        public void DragKeepsThePigOnTheRing()
        {
            var game = new AngryPigGame();
            Vector2 far = Vector2.Zero, near = Vector2.Zero, onPoint = Vector2.Zero;
            Run(game, frame =>
            {
                if (frame == 5) Drag(game, new Vector2(0f, 385f));
                if (frame == 10) { far = PigInView(game); Xdotool("mousemove_relative 65 0"); }
                if (frame == 15) { near = PigInView(game); Xdotool("mousemove_relative 5 0"); }
                if (frame == 20) onPoint = PigInView(game);
                return frame < 20;
            });
            Assert.Equal(10f, far.X, 0.01f);
            Assert.Equal(385f, far.Y, 0.01f);
            Assert.Equal(60f, near.X, 0.01f);
            Assert.Equal(385f, near.Y, 0.01f);
            Assert.Equal(AngryPigGame.PivotPoint, onPoint);
        }

        [Fact]
        public void ReleaseLaunchesThePigAndSlowFramesStepAThirtiethOfASecond()
        {
            var game = new AngryPigGame { TargetElapsedTime = TimeSpan.FromSeconds(0.1) };
            Vector2 momentum = Vector2.Zero;
            float x = 0f, flown = 0f;
            Run(game, frame =>
            {
                if (frame == 2) Drag(game, new Vector2(0f, 385f));
                if (frame == 4) Xdotool("mouseup 1");
                if (frame == 5) { momentum = game.pig.LinearVelocity * game.pig.Mass; x = PigInView(game).X; }
                if (frame == 6) flown = PigInView(game).X - x;
                return frame < 6;
            });
            Assert.Equal(6f, momentum.X, 0.01f);
            // 1/30 s of a 0.1 s frame at 6 / (pi 0.3^2) units/s, in pixels.
            Assert.Equal(6f / (MathF.PI * 0.09f) * AngryPigGame.PhysicsToView / 30f, flown, 1f);
        }

        [Fact]
        public void HardHitRemovesTheBird()
        {
            var game = new AngryPigGame();
            Body[] birdsAtStart = null;
            Run(game, frame =>
            {
                if (frame == 5) { birdsAtStart = game.birds.ToArray(); Drag(game, new Vector2(0f, 381f)); }
                if (frame == 10) Xdotool("mouseup 1");
                return frame < 60;
            });
            Body hit = Assert.Single(birdsAtStart.Except(game.birds));
            Assert.DoesNotContain(hit, game.world.BodyList);
        }

        [Fact]
        public void PigLeavingTheBoundsOrSpaceResetsIt()
        {
            var game = new AngryPigGame();
            float highest = 0f;
            bool backAfterBounds = false, backAfterSpace = false;
            Run(game, frame =>
            {
                if (frame == 5) Drag(game, new Vector2(70f, 460f));
                if (frame == 10) Xdotool("mouseup 1");
                if (frame > 10 && frame < 70 && game.pig.BodyType == BodyType.Dynamic)
                    highest = Math.Min(highest, PigInView(game).Y);
                if (frame == 70) backAfterBounds = game.pig.BodyType == BodyType.Static;
                if (frame == 75) Drag(game, new Vector2(0f, 385f));
                if (frame == 80) Xdotool("mouseup 1");
                if (frame == 85) Xdotool("keydown space");
                if (frame == 90)
                {
                    Xdotool("keyup space");
                    backAfterSpace = game.pig.BodyType == BodyType.Static && PigInView(game) == AngryPigGame.PivotPoint;
                }
                return frame < 90;
            });
            Assert.True(highest < -100f);
            Assert.True(backAfterBounds);
            Assert.True(backAfterSpace);
        }

        private const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] private static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(Sdl)] private static extern void SDL_PumpEvents();
        [DllImport(Sdl)] private static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [Fact]
        public void GamePadBackExits()
        {
            var game = new AngryPigGame();
            IntPtr pad = IntPtr.Zero;
            int frames = Run(game, frame =>
            {
                // A virtual game controller; its button 4 is the Back button.
                if (frame == 5) pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
                if (frame == 10) SDL_JoystickSetVirtualButton(pad, 4, 1);
                return frame < 120;
            });
            Assert.True(frames < 20);
        }
    }
}
