/*
 * Makes a fixed revolute joint whose reported reaction force is replaced when its limit is enabled
 * and its angle is outside LowerLimit to UpperLimit. In that case it returns a vector along x, one
 * unit longer than Breakpoint. Otherwise it returns the base calculation. The static factories
 * build the joint and register it with the world through AddJoint.
 */
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    public class FragileFixedRevoluteJoint : FixedRevoluteJoint
    {
        public static FragileFixedRevoluteJoint CreateFixedRevoluteJoint(World world, Body body, Vector2 bodyAnchor, Vector2 worldAnchor)
        {
            var joint = new FragileFixedRevoluteJoint(body, bodyAnchor, worldAnchor);
            world.AddJoint(joint);
            return joint;
        }

        public static FragileFixedRevoluteJoint CreateFixedRevoluteJoint(World world, Body body, Vector2 worldAnchor)
        {
            // Converts the world anchor into the body's local frame, so that both anchors name the
            // same point when the joint is created.
            return CreateFixedRevoluteJoint(world, body, body.GetLocalPoint(worldAnchor), worldAnchor);
        }

        public FragileFixedRevoluteJoint(Body body, Vector2 bodyAnchor, Vector2 worldAnchor)
            : base(body, bodyAnchor, worldAnchor)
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
                    // For example, with UpperLimit 1.0 and an angle of 1.2, this returns
                    // (Breakpoint + 1, 0), whose length exceeds Breakpoint by one.
                    return new Vector2(Breakpoint + 1.0f, 0.0f);
                }
            }
            return base.GetReactionForce(inv_dt);
        }

    }
}
