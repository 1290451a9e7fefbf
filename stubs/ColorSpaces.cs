// Stands in for the colour-space helper scripts (HSB and CIE L*a*b* colour types) that the game
// imported and that are not here. The game only declares fields of these types and never uses them,
// so they are empty.
namespace TORVARIO
{
    public struct HSBColor
    {
    }

    public struct LABColor
    {
    }
}
