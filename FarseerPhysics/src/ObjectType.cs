/*
 * Lists the kinds of object the game can tag.
 */
namespace FarseerPhysics
{
    public enum ObjectType
    {
        Bike,
        RearWheel,
        Enemy,
        Bullet,
        PlayerBullet,
        Terrain,
        /// <summary>
        /// Unset is last, so default(ObjectType) is Bike, not Unset.
        /// </summary>
        Unset,
    }
}
