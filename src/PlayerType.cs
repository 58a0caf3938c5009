/// <summary>
/// Tug-of-war sides: OperationsManager sends left or right as the side that pulls ahead (Belt reads
/// 0 as left); Self marks the player's own belt.
/// </summary>
public enum PlayerType { left, right, Self }
