/// <summary>A jump PK match's outcome for the player (GameManagerJump.GameResult).</summary>
public enum MatchResult { lose, win, draw }

/// <summary>One robot of the inspector string npcNames (a JSON list of {"name": ...}).</summary>
public class RoInfo
{
    public string name;
}

/// <summary>A track marker's look (PointMSG.Init).</summary>
public enum PointType { grey }

/// <summary>A jumper's state: Idle, Jumping (charging), JumpCheck (launched).</summary>
public enum JumpStatus { Idle, Jumping, JumpCheck }
