/// <summary>
/// Abilities used with a button during a run. PlayerData keeps a count of each.
/// </summary>
public enum ActiveType
{
    Boost,
    Magnet
}

/// <summary>
/// Abilities that act on their own during a run. PlayerData keeps a count of each.
/// </summary>
public enum PassiveSkills
{
    NoPassive,
    Shield,
    ExtraLife
}
