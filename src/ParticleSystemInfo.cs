/// <summary>A particle system's settings that EffectRecoverer restores after Stop.</summary>
public struct ParticleSystemInfo
{
    public bool loop;
}
