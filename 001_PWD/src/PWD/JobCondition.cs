/*
 * Kill conditions for creeps, split by tower or magic source, with or without a buff or debuff
 * from that source.
 */
namespace PWD
{
    public enum JobCondition
    {
        None =                      0,
        KillCreepsByTower =         1,
        KillCreepsByMagic =         2,
        KillCreepsUnderTowerDebuff =3,
        KillCreepsUnderMagicDebuff = 4,
        KillCreepsUnderTowerBuff = 5,
        KillCreepsUnderMagicBuff=   6,
    }
}
