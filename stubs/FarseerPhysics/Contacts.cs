// Stand-in for the Farseer engine, which no registry serves: Farseer's contact types, filled
// from Aether.Physics2D's solved contacts.
namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>The contact that PostSolve reports; the project reads nothing from it.</summary>
    public class Contact
    {
    }

    public struct ManifoldPoint
    {
        public float NormalImpulse;
    }

    public struct Manifold
    {
        public int PointCount;
        public ManifoldPoint[] Points;
    }

    public class ContactConstraint
    {
        public readonly Body BodyA, BodyB;
        public readonly Manifold Manifold;

        internal ContactConstraint(nkast.Aether.Physics2D.Dynamics.Contacts.Contact contact,
            nkast.Aether.Physics2D.Dynamics.Contacts.ContactVelocityConstraint impulse)
        {
            BodyA = (Body)contact.FixtureA.Body;
            BodyB = (Body)contact.FixtureB.Body;
            Manifold.PointCount = impulse.pointCount;
            Manifold.Points = new ManifoldPoint[impulse.pointCount];
            for (int i = 0; i < impulse.pointCount; ++i)
                Manifold.Points[i].NormalImpulse = impulse.points[i].normalImpulse;
        }
    }
}
