/// <summary>Where a FlagController hangs: on a racer, on a jumper, or over the video.</summary>
public enum GameMode { GM_3D_Moving, GM_3D_Static, GM_Video }
