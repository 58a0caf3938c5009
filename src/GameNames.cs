/// <summary>Layer names the code reads through nameof.</summary>
public enum Layers { Road, Underwater, Wall, Builds, Airship }

/// <summary>Tag names the code reads through nameof.</summary>
public enum Tags { TopWall, BottomWall, Mountain }

/// <summary>Scene names the code reads through nameof.</summary>
public enum GameScenes { DressUp, Scenes8 }
