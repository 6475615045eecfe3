/*
 * Play actions: shoot, cast, do, spawn, dead and alternate shoot.
 */
namespace PWD
{

    public enum PlayTypes 
    {
        None, 
        PlayShoot,
        PlayCast,
        PlayDo,
        PlaySpawn,
        PlayDead,
        PlayAltShoot
    }
}
