/// <summary>
/// An obstacle either stands still or moves back and forth between two nodes.
/// </summary>
public enum ObstacleState
{
    Normal,
    Move
}
