/// <summary>Zombie animations; each name is also its Animator trigger.</summary>
public enum CharacterAction { Idle, Run, Scream, Attack1, Attack2, Hurt, Death }

/// <summary>
/// State of one zombie mini game (MiniGame_Zombie_Manager): zombie id 1..6, power target, length
/// and times (s), attacks planned, checked and hit.
/// </summary>
public struct MiniGame_ZombieInfo
{
    public int id;
    public int targetPow;
    public float timeOfDuration;
    public int curAttackIndex;
    public int hasAttackedCount;
    public int attackCount;
    public float curTime;
    public float nextAttackTime;
    public float finishTime;
}
