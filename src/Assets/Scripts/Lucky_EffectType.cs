/// <summary>
/// Picks GoldEffect's sprite: gold for MONEY, diamond for DIAMOND.
/// </summary>
public enum Lucky_EffectType
{
    MONEY,
    DIAMOND
}
