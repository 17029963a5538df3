// Stand-in for the Farseer engine, which no registry serves: hands Farseer's Settings on to
// Aether.Physics2D, whose world reads them when it steps.
namespace FarseerPhysics
{
    public static class Settings
    {
        public static int PositionIterations
        {
            get { return nkast.Aether.Physics2D.Settings.PositionIterations; }
            set { nkast.Aether.Physics2D.Settings.PositionIterations = value; }
        }
    }
}
