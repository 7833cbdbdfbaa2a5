/*
 * Names private font families; FsbIconsFont is the only member.
 */
namespace ForexStrategyBuilder.Presentation.Utilis
{
    public enum PrivateFontFamilies
    {
        FsbIconsFont
    }
}
