/*
 * Checks a pinned joint and a joint to a second body in each of two cases. A bar driven past the
 * angle limit ends with the joint disabled and its end off the pin. A bar resting within the limit
 * keeps both.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using Xunit;

namespace AngryPig.Tests
{
    public class FragileJointTests
    {
        // A 2x0.2 bar pinned at its left end to (0,0) with limits of +-0.25 rad: lying horizontal,
        // gravity turns it past the limit; hanging down, it rests within the limits.
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        [InlineData(true, false)]
        public void JointTurnedPastItsLimitBreaksAndWithinItHolds(bool fixedKind, bool turnedPast)
        {
            var world = new World(new Vector2(0f, 9.8f));
            Body bar = BodyFactory.CreateRectangle(world, 2f, 0.2f, 1f);
            bar.BodyType = BodyType.Dynamic;
            // Either way the bar's left end starts on the origin: centred at (1,0) and level, or
            // centred at (0,1) and turned a quarter turn, which puts local (-1,0) at (0,-1) from
            // the centre.
            bar.Position = turnedPast ? new Vector2(1f, 0f) : new Vector2(0f, 1f);
            bar.Rotation = turnedPast ? 0f : MathHelper.PiOver2;
            RevoluteJoint joint;
            if (fixedKind)
                joint = FragileFixedRevoluteJoint.CreateFixedRevoluteJoint(world, bar, Vector2.Zero);
            else
            {
                Body wall = BodyFactory.CreateRectangle(world, 0.2f, 0.2f, 1f);
                // The wall spans x from -0.6 to -0.4, so it stays clear of the bar in both poses.
                wall.Position = new Vector2(-0.5f, 0f);
                joint = FragileRevoluteJoint.CreateRevoluteJoint(world, wall, bar, new Vector2(-1f, 0f));
            }
            joint.SetLimits(-0.25f, 0.25f);
            joint.LimitEnabled = true;
            // The bar weighs 2 x 0.2 x 1 = 0.4 mass units, about 3.9 under gravity, far below
            // this.
            joint.Breakpoint = 1000f;
            // Sixty steps of 1/60 s make one simulated second.
            for (int i = 0; i < 60; ++i)
                world.Step(1f / 60f);
            Assert.Equal(!turnedPast, joint.Enabled);
            // The bar's left end stays within 0.01 of the origin only while the joint still holds
            // it.
            Assert.Equal(!turnedPast, bar.GetWorldPoint(new Vector2(-1f, 0f)).Length() < 0.01f);
        }
    }
}
