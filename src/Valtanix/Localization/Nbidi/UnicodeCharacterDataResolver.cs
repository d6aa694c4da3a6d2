using System.Globalization;

namespace Valtanix.Localization.Nbidi
{
    /// <summary>
    /// Unicode character data, as .NET knows it.
    /// </summary>
    public static class UnicodeCharacterDataResolver
    {
        public static UnicodeGeneralCategory GetUnicodeGeneralCategory(char c)
        {
            return (UnicodeGeneralCategory)CharUnicodeInfo.GetUnicodeCategory(c);
        }
    }
}
