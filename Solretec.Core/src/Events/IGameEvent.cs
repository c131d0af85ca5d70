namespace Solretec.Core.Events;

/// <summary>
/// Marker for game events; the dispatcher routes on the runtime type.
/// </summary>
public interface IGameEvent;
