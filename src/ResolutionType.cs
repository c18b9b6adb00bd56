/// <summary>
/// Screen size classes: unscaled, large and small, with iPad and iPhone X variants.
/// </summary>
public enum ResolutionType
{
    Screen_Notscale,
    Screen_Large_Ipad,
    Screen_Large_IphoneX,
    Screen_Large,
    Screen_Small,
    Screen_Small_Ipad
}
