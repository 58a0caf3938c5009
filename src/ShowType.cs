/// <summary>BlackCanvas fades: to shown, to hidden, or idle (no fade running).</summary>
public enum ShowType { Show, Hide, Idle }
