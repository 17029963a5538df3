// Stand-in for the Farseer engine, which no registry serves: Farseer's World, Body and
// ContactManager, handing on to Aether.Physics2D.
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType { Static, Kinematic, Dynamic }

    public delegate void PostSolveDelegate(Contact contact, ContactConstraint impulse);

    public class ContactManager
    {
        public PostSolveDelegate PostSolve;
    }

    public class World : nkast.Aether.Physics2D.Dynamics.World
    {
        public new readonly ContactManager ContactManager = new ContactManager();

        public World(Vector2 gravity) : base(gravity)
        {
            base.ContactManager.PostSolve = (contact, impulse) =>
                ContactManager.PostSolve?.Invoke(new Contact(), new ContactConstraint(contact, impulse));
        }

        /// <summary>
        /// Adds the joint, and the static anchor body of a FixedRevoluteJoint with it.
        /// </summary>
        public void AddJoint(RevoluteJoint joint)
        {
            if (joint.BodyA.World == null)
                Add(joint.BodyA);
            Add(joint);
        }

        /// <summary>
        /// Removes the body at once, or when the step ends if the world is stepping.
        /// </summary>
        public void RemoveBody(Body body)
        {
            if (IsLocked)
                RemoveAsync(body);
            else
                Remove(body);
        }

        public new void Step(float dt)
        {
            base.Step(dt);
            ProcessChanges();
        }
    }

    public class Body : nkast.Aether.Physics2D.Dynamics.Body
    {
        public new BodyType BodyType
        {
            get { return (BodyType)base.BodyType; }
            set { base.BodyType = (nkast.Aether.Physics2D.Dynamics.BodyType)value; }
        }

        public float Restitution
        {
            set { foreach (var fixture in FixtureList) fixture.Restitution = value; }
        }

        public float Friction
        {
            set { foreach (var fixture in FixtureList) fixture.Friction = value; }
        }

        public object UserData
        {
            get { return Tag; }
            set { Tag = value; }
        }
    }
}
