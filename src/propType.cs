/// <summary>
/// The five props: faster, absorb, protect, and the small and big weapon packs.
/// </summary>
public enum propType
{
    speed,
    absorb,
    protect,
    weaponS,
    weaponB
}
