/*
 * Works like the fixed variant but joins two bodies. The factory maps body B's local anchor to
 * world space and then into body A's frame, so both local anchors mark one world point before the
 * joint is added. GetReactionForce reports a value past Breakpoint when an enabled limit is
 * exceeded.
 */
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    public class FragileRevoluteJoint : RevoluteJoint
    {
        public static FragileRevoluteJoint CreateRevoluteJoint(World world, Body bodyA, Body bodyB,
                                                              Vector2 localAnchorB)
        {
            Vector2 worldanchor = bodyB.GetWorldPoint(localAnchorB);
            Vector2 localanchora = bodyA.GetLocalPoint(worldanchor);

            var joint = new FragileRevoluteJoint(bodyA, bodyB, localanchora, localAnchorB);
            world.AddJoint(joint);
            return joint;
        }

        public FragileRevoluteJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
            : base(bodyA, bodyB, localAnchorA, localAnchorB)
        {
        }

        // overridden to allow getting the maximum possible reaction force
        public override Vector2 GetReactionForce(float inv_dt)
        {
            // if limit is not enabled, the result is from normal physics,
            // thus nothing can be predicted
            if (LimitEnabled)
            {
                float angle = JointAngle;
                if (angle > UpperLimit || angle < LowerLimit)
                {
                    // The zero y component keeps the length exactly Breakpoint + 1. For example,
                    // an angle of -0.5 below a LowerLimit of -0.3 reaches this branch.
                    return new Vector2(Breakpoint + 1.0f, 0.0f);
                }
            }
            // Inside the limits, or with the limit disabled, the base joint's computed reaction is
            // returned unchanged.
            return base.GetReactionForce(inv_dt);
        }

    }
}
