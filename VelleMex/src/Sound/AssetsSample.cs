/*
 * Every sound sample by name; EntityLiving draws its hurt sounds from these, and BlockBase uses
 * Step for footsteps.
 */
namespace VelleMex.Sound
{
    public enum AssetsSample
    {
        MobPoacherAttack, MobPoacherStand, MobPoacherComeOver, MobPoacherDoNotHide, MobPoacherWillFindYou,
        MobPoacherListen, MobPoacherTell, MobPoacherInteresting, MobPoacherDestroy, MobPoacherChicken,
        MobPoacherSing, MobPoacherDontTouchMe, MobPoacherDamage1, MobPoacherDamage2, MobPoacherDeath,
        DamageHit1, DamageHit2, DamageHit3, MobChickenPlop, Step, FireIgnite, Explosion
    }
}
