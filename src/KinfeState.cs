/// <summary>
/// A knife's state: attacking or defending with its ring, or lying loose (normal).
/// </summary>
public enum KinfeState
{
    attack,
    defense,
    normal
}
