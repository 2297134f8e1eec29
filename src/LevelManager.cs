/// <summary>
/// Signature for handlers that take a single int and return nothing.
/// </summary>
public delegate void LevelWasLoadedDelegate(int num);
