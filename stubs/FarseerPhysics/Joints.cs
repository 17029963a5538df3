// Stand-in for the Farseer engine, which no registry serves: Farseer's revolute joints, handing
// on to Aether.Physics2D's RevoluteJoint, whose world breaks a joint once GetReactionForce
// passes its Breakpoint.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    public class RevoluteJoint : nkast.Aether.Physics2D.Dynamics.Joints.RevoluteJoint
    {
        public RevoluteJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
            : base(bodyA, bodyB, localAnchorA, localAnchorB, false)
        {
        }
    }

    /// <summary>
    /// Pins the body's anchor to a world point: a revolute joint to a static body at the origin,
    /// which World.AddJoint adds with it.
    /// </summary>
    public class FixedRevoluteJoint : RevoluteJoint
    {
        public FixedRevoluteJoint(Body body, Vector2 bodyAnchor, Vector2 worldAnchor)
            : base(new Body(), body, worldAnchor, bodyAnchor)
        {
        }
    }
}
