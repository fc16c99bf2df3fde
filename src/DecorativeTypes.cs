/// <summary>
/// Front decorations, in the order of the front items under DecorativeForeGroundSelector's child 1.
/// </summary>
public enum DecorativeFrontType
{
    Onigiri,
    MedallionsV,
    ThunderLamp,
    TeaKettle,
    RandomFood,
    MedallionsH,
    Trees,
    Katanas,
    Gong,
    FireLamp,
    TreeAndLamp,
    PaperLampWhite,
    StoneLamps
}

/// <summary>
/// Back decorations, in the order of the back items under DecorativeForeGroundSelector's child 0.
/// </summary>
public enum DecorativeBackType
{
    MedallionsV,
    MedallionsH,
    PaperLampPink,
    PaperLampRed
}
