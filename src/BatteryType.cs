/// <summary>What a turret fires (Battery): plain shells, the laser, missiles, or nothing.</summary>
public enum BatteryType { General, laser, Missile, nothing }
