/// <summary>RPG enemies: RPGModel casts 0 to ordinary and 1 to boss.</summary>
public enum EnemyType { ordinary, boss }
