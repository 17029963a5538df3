// Stand-in for the Farseer engine, which no registry serves: Farseer's BodyFactory, handing on
// to Aether.Physics2D's fixtures.
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        public static Body CreateRectangle(World world, float width, float height, float density)
        {
            Body body = CreateBody(world);
            body.CreateRectangle(width, height, density, Vector2.Zero);
            return body;
        }

        public static Body CreateCircle(World world, float radius, float density)
        {
            Body body = CreateBody(world);
            body.CreateCircle(radius, density);
            return body;
        }

        private static Body CreateBody(World world)
        {
            var body = new Body();
            world.Add(body);
            return body;
        }
    }
}
