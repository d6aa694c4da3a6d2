/*
 * Classifies UTF-16 code units by Arabic-script joining type, and maps a code unit plus a letter
 * form to a presentation-form character. A static Hashtable is filled once by the static
 * constructor and holds each known mapping under a packed integer key.
 * GetArabicCharacterByLetterForm builds the same key and returns its input when no entry exists.
 * GetArabicShapeJoiningType tests an ascending list of code-unit ranges, and for anything not
 * listed it falls back to the general category from UnicodeCharacterDataResolver. The two methods
 * share no state, so they can be called in any order; the runtime runs the static constructor
 * before either is first used.
 */
namespace Valtanix.Localization.Nbidi
{
    using System.Collections;

    /// <summary>
    /// The constructor is protected and every member is static, so the type cannot be instantiated
    /// directly and serves only as a holder for these static lookups.
    /// </summary>
    public abstract class UnicodeArabicShapingResolver
    {
        /// <summary>
        /// Keys are boxed ints and values are boxed chars, so each lookup boxes its key. Only the
        /// static constructor fills the table, and nothing here writes to it after that.
        /// </summary>
        private static Hashtable charForms;

        /// <summary>
        /// Each key is code unit | (form value &lt;&lt; 16). The code unit fills the low 16 bits
        /// and the form value sits above them, so keys for different forms of one code unit never
        /// collide. Every key here is below 4 × 65536, so form values run from 0 to 3. For example,
        /// for code unit 1659 the keys are 1659 (form 0), 67195 = 65536 + 1659 (form 1), 132731 = 2
        /// × 65536 + 1659 (form 2) and 198267 = 3 × 65536 + 1659 (form 3).
        /// </summary>
        static UnicodeArabicShapingResolver()
        {
            charForms = new Hashtable();
            // Entries are grouped per code unit, usually in the order form 3, form 2, form 0, form
            // 1. These first two keys, 198257 and 132721, are forms 3 and 2 of code unit 1649.
            // That code unit has no form 0 or form 1 entry, so a request for either returns 1649
            // unchanged.
            charForms[(198257)] = 'ﭐ';
            charForms[(132721)] = 'ﭑ';
            charForms[(198267)] = 'ﭒ';
            charForms[(132731)] = 'ﭓ';
            // A form-0 key equals the bare code unit, because 0 << 16 is 0.
            charForms[(1659)] = 'ﭔ';
            charForms[(67195)] = 'ﭕ';
            charForms[(198270)] = 'ﭖ';
            charForms[(132734)] = 'ﭗ';
            charForms[(1662)] = 'ﭘ';
            charForms[(67198)] = 'ﭙ';
            charForms[(198272)] = 'ﭚ';
            charForms[(132736)] = 'ﭛ';
            charForms[(1664)] = 'ﭜ';
            charForms[(67200)] = 'ﭝ';
            charForms[(198266)] = 'ﭞ';
            charForms[(132730)] = 'ﭟ';
            charForms[(1658)] = 'ﭠ';
            charForms[(67194)] = 'ﭡ';
            charForms[(198271)] = 'ﭢ';
            charForms[(132735)] = 'ﭣ';
            charForms[(1663)] = 'ﭤ';
            charForms[(67199)] = 'ﭥ';
            charForms[(198265)] = 'ﭦ';
            charForms[(132729)] = 'ﭧ';
            charForms[(1657)] = 'ﭨ';
            charForms[(67193)] = 'ﭩ';
            charForms[(198308)] = 'ﭪ';
            charForms[(132772)] = 'ﭫ';
            charForms[(1700)] = 'ﭬ';
            charForms[(67236)] = 'ﭭ';
            charForms[(198310)] = 'ﭮ';
            charForms[(132774)] = 'ﭯ';
            charForms[(1702)] = 'ﭰ';
            charForms[(67238)] = 'ﭱ';
            charForms[(198276)] = 'ﭲ';
            charForms[(132740)] = 'ﭳ';
            charForms[(1668)] = 'ﭴ';
            charForms[(67204)] = 'ﭵ';
            charForms[(198275)] = 'ﭶ';
            charForms[(132739)] = 'ﭷ';
            charForms[(1667)] = 'ﭸ';
            charForms[(67203)] = 'ﭹ';
            charForms[(198278)] = 'ﭺ';
            charForms[(132742)] = 'ﭻ';
            charForms[(1670)] = 'ﭼ';
            charForms[(67206)] = 'ﭽ';
            charForms[(198279)] = 'ﭾ';
            charForms[(132743)] = 'ﭿ';
            charForms[(1671)] = 'ﮀ';
            charForms[(67207)] = 'ﮁ';
            // From here on, several code units have only form 3 and form 2 entries. One example is
            // code unit 1677 (keys 198285 and 132749), which GetArabicShapeJoiningType places in
            // an R range.
            charForms[(198285)] = 'ﮂ';
            charForms[(132749)] = 'ﮃ';
            charForms[(198284)] = 'ﮄ';
            charForms[(132748)] = 'ﮅ';
            charForms[(198286)] = 'ﮆ';
            charForms[(132750)] = 'ﮇ';
            charForms[(198280)] = 'ﮈ';
            charForms[(132744)] = 'ﮉ';
            charForms[(198296)] = 'ﮊ';
            charForms[(132760)] = 'ﮋ';
            charForms[(198289)] = 'ﮌ';
            charForms[(132753)] = 'ﮍ';
            charForms[(198313)] = 'ﮎ';
            charForms[(132777)] = 'ﮏ';
            charForms[(1705)] = 'ﮐ';
            charForms[(67241)] = 'ﮑ';
            charForms[(198319)] = 'ﮒ';
            charForms[(132783)] = 'ﮓ';
            charForms[(1711)] = 'ﮔ';
            charForms[(67247)] = 'ﮕ';
            charForms[(198323)] = 'ﮖ';
            charForms[(132787)] = 'ﮗ';
            charForms[(1715)] = 'ﮘ';
            charForms[(67251)] = 'ﮙ';
            charForms[(198321)] = 'ﮚ';
            charForms[(132785)] = 'ﮛ';
            charForms[(1713)] = 'ﮜ';
            charForms[(67249)] = 'ﮝ';
            charForms[(198330)] = 'ﮞ';
            charForms[(132794)] = 'ﮟ';
            charForms[(198331)] = 'ﮠ';
            charForms[(132795)] = 'ﮡ';
            charForms[(1723)] = 'ﮢ';
            charForms[(67259)] = 'ﮣ';
            charForms[(198336)] = 'ﮤ';
            charForms[(132800)] = 'ﮥ';
            charForms[(198337)] = 'ﮦ';
            charForms[(132801)] = 'ﮧ';
            charForms[(1729)] = 'ﮨ';
            charForms[(67265)] = 'ﮩ';
            charForms[(198334)] = 'ﮪ';
            charForms[(132798)] = 'ﮫ';
            charForms[(1726)] = 'ﮬ';
            charForms[(67262)] = 'ﮭ';
            charForms[(198354)] = 'ﮮ';
            charForms[(132818)] = 'ﮯ';
            charForms[(198355)] = 'ﮰ';
            charForms[(132819)] = 'ﮱ';
            charForms[(198317)] = 'ﯓ';
            charForms[(132781)] = 'ﯔ';
            charForms[(1709)] = 'ﯕ';
            charForms[(67245)] = 'ﯖ';
            charForms[(198343)] = 'ﯗ';
            charForms[(132807)] = 'ﯘ';
            charForms[(198342)] = 'ﯙ';
            charForms[(132806)] = 'ﯚ';
            charForms[(198344)] = 'ﯛ';
            charForms[(132808)] = 'ﯜ';
            // 198263 is form 3 of code unit 1655 (196608 + 1655), and no other form of 1655 has an
            // entry.
            charForms[(198263)] = 'ﯝ';
            charForms[(198347)] = 'ﯞ';
            charForms[(132811)] = 'ﯟ';
            charForms[(198341)] = 'ﯠ';
            charForms[(132805)] = 'ﯡ';
            charForms[(198345)] = 'ﯢ';
            charForms[(132809)] = 'ﯣ';
            charForms[(198352)] = 'ﯤ';
            charForms[(132816)] = 'ﯥ';
            charForms[(1744)] = 'ﯦ';
            charForms[(67280)] = 'ﯧ';
            // Keys 1609 and 67145 are forms 0 and 1 of code unit 1609. Its form 3 and form 2
            // entries come later, as 198217 and 132681, so the entries for one code unit are not
            // always adjacent.
            charForms[(1609)] = 'ﯨ';
            charForms[(67145)] = 'ﯩ';
            // Code unit 1740 gets all four forms, and GetArabicShapeJoiningType classifies it as
            // D.
            charForms[(198348)] = 'ﯼ';
            charForms[(132812)] = 'ﯽ';
            charForms[(1740)] = 'ﯾ';
            charForms[(67276)] = 'ﯿ';
            // 198177 is form 3 of code unit 1569 and is the only entry for it;
            // GetArabicShapeJoiningType returns U for 1569.
            charForms[(198177)] = 'ﺀ';
            // Code units 1570 to 1573 each get only forms 3 and 2, and GetArabicShapeJoiningType
            // gives all of them R.
            charForms[(198178)] = 'ﺁ';
            charForms[(132642)] = 'ﺂ';
            charForms[(198179)] = 'ﺃ';
            charForms[(132643)] = 'ﺄ';
            charForms[(198180)] = 'ﺅ';
            charForms[(132644)] = 'ﺆ';
            charForms[(198181)] = 'ﺇ';
            charForms[(132645)] = 'ﺈ';
            // Code unit 1574 is the first in this run with all four forms: 198182, 132646, 1574
            // and 67110.
            charForms[(198182)] = 'ﺉ';
            charForms[(132646)] = 'ﺊ';
            charForms[(1574)] = 'ﺋ';
            charForms[(67110)] = 'ﺌ';
            charForms[(198183)] = 'ﺍ';
            charForms[(132647)] = 'ﺎ';
            charForms[(198184)] = 'ﺏ';
            charForms[(132648)] = 'ﺐ';
            charForms[(1576)] = 'ﺑ';
            charForms[(67112)] = 'ﺒ';
            charForms[(198185)] = 'ﺓ';
            charForms[(132649)] = 'ﺔ';
            charForms[(198186)] = 'ﺕ';
            charForms[(132650)] = 'ﺖ';
            charForms[(1578)] = 'ﺗ';
            charForms[(67114)] = 'ﺘ';
            charForms[(198187)] = 'ﺙ';
            charForms[(132651)] = 'ﺚ';
            charForms[(1579)] = 'ﺛ';
            charForms[(67115)] = 'ﺜ';
            charForms[(198188)] = 'ﺝ';
            charForms[(132652)] = 'ﺞ';
            charForms[(1580)] = 'ﺟ';
            charForms[(67116)] = 'ﺠ';
            charForms[(198189)] = 'ﺡ';
            charForms[(132653)] = 'ﺢ';
            charForms[(1581)] = 'ﺣ';
            charForms[(67117)] = 'ﺤ';
            charForms[(198190)] = 'ﺥ';
            charForms[(132654)] = 'ﺦ';
            charForms[(1582)] = 'ﺧ';
            charForms[(67118)] = 'ﺨ';
            charForms[(198191)] = 'ﺩ';
            charForms[(132655)] = 'ﺪ';
            charForms[(198192)] = 'ﺫ';
            charForms[(132656)] = 'ﺬ';
            charForms[(198193)] = 'ﺭ';
            charForms[(132657)] = 'ﺮ';
            charForms[(198194)] = 'ﺯ';
            charForms[(132658)] = 'ﺰ';
            charForms[(198195)] = 'ﺱ';
            charForms[(132659)] = 'ﺲ';
            charForms[(1587)] = 'ﺳ';
            charForms[(67123)] = 'ﺴ';
            charForms[(198196)] = 'ﺵ';
            charForms[(132660)] = 'ﺶ';
            charForms[(1588)] = 'ﺷ';
            charForms[(67124)] = 'ﺸ';
            charForms[(198197)] = 'ﺹ';
            charForms[(132661)] = 'ﺺ';
            charForms[(1589)] = 'ﺻ';
            charForms[(67125)] = 'ﺼ';
            charForms[(198198)] = 'ﺽ';
            charForms[(132662)] = 'ﺾ';
            charForms[(1590)] = 'ﺿ';
            charForms[(67126)] = 'ﻀ';
            charForms[(198199)] = 'ﻁ';
            charForms[(132663)] = 'ﻂ';
            charForms[(1591)] = 'ﻃ';
            charForms[(67127)] = 'ﻄ';
            charForms[(198200)] = 'ﻅ';
            charForms[(132664)] = 'ﻆ';
            charForms[(1592)] = 'ﻇ';
            charForms[(67128)] = 'ﻈ';
            charForms[(198201)] = 'ﻉ';
            charForms[(132665)] = 'ﻊ';
            charForms[(1593)] = 'ﻋ';
            charForms[(67129)] = 'ﻌ';
            charForms[(198202)] = 'ﻍ';
            charForms[(132666)] = 'ﻎ';
            charForms[(1594)] = 'ﻏ';
            charForms[(67130)] = 'ﻐ';
            charForms[(198209)] = 'ﻑ';
            charForms[(132673)] = 'ﻒ';
            charForms[(1601)] = 'ﻓ';
            charForms[(67137)] = 'ﻔ';
            charForms[(198210)] = 'ﻕ';
            charForms[(132674)] = 'ﻖ';
            charForms[(1602)] = 'ﻗ';
            charForms[(67138)] = 'ﻘ';
            charForms[(198211)] = 'ﻙ';
            charForms[(132675)] = 'ﻚ';
            charForms[(1603)] = 'ﻛ';
            charForms[(67139)] = 'ﻜ';
            charForms[(198212)] = 'ﻝ';
            charForms[(132676)] = 'ﻞ';
            charForms[(1604)] = 'ﻟ';
            charForms[(67140)] = 'ﻠ';
            charForms[(198213)] = 'ﻡ';
            charForms[(132677)] = 'ﻢ';
            charForms[(1605)] = 'ﻣ';
            charForms[(67141)] = 'ﻤ';
            charForms[(198214)] = 'ﻥ';
            charForms[(132678)] = 'ﻦ';
            charForms[(1606)] = 'ﻧ';
            charForms[(67142)] = 'ﻨ';
            charForms[(198215)] = 'ﻩ';
            charForms[(132679)] = 'ﻪ';
            charForms[(1607)] = 'ﻫ';
            charForms[(67143)] = 'ﻬ';
            charForms[(198216)] = 'ﻭ';
            charForms[(132680)] = 'ﻮ';
            charForms[(198217)] = 'ﻯ';
            charForms[(132681)] = 'ﻰ';
            charForms[(198218)] = 'ﻱ';
            charForms[(132682)] = 'ﻲ';
            // Code unit 1610 closes the table with all four forms. Any pair that is not stored,
            // such as code unit 1611 with any form value, makes GetArabicCharacterByLetterForm
            // return its input unchanged.
            charForms[(1610)] = 'ﻳ';
            charForms[(67146)] = 'ﻴ';
        }

        /// <summary>
        /// Protected, so only derived types can call it.
        /// </summary>
        protected UnicodeArabicShapingResolver()
        {
        }

        /// <summary>
        /// Tests explicit code-unit ranges in ascending order and returns on the first hit. The
        /// ranges do not overlap, so their order changes only how many tests run, not the result.
        /// For c = 1600, every test up to 1599 fails and the single-value test returns C. Code
        /// units outside every listed range fall back to a lookup by general category.
        /// </summary>
        public static ArabicShapeJoiningType GetArabicShapeJoiningType(char c)
        {
            // 1536 to 1539, 1544 and 1547 return U without reaching the category lookup.
            if ((((c >= 1536) && (c <= 1539)) || (c == 1544)) || (c == 1547))
            {
                return ArabicShapeJoiningType.U;
            }
            if (c == 1569)
            {
                return ArabicShapeJoiningType.U;
            }
            if ((c >= 1570) && (c <= 1573))
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1574)
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1575)
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1576)
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1577)
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1578) && (c <= 1582))
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1583) && (c <= 1586))
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1587) && (c <= 1599))
            {
                return ArabicShapeJoiningType.D;
            }
            // 1600, 2042 and 8205 are the only code units that return C.
            if (c == 1600)
            {
                return ArabicShapeJoiningType.C;
            }
            if ((c >= 1601) && (c <= 1607))
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1608)
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1609) && (c <= 1610))
            {
                return ArabicShapeJoiningType.D;
            }
            // 1611 to 1645 and 1648 have no explicit test, so they reach the category lookup
            // below.
            if ((c >= 1646) && (c <= 1647))
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1649) && (c <= 1651))
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1652)
            {
                return ArabicShapeJoiningType.U;
            }
            if ((c >= 1653) && (c <= 1655))
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1656) && (c <= 1671))
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1672) && (c <= 1689))
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1690) && (c <= 1727))
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1728)
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1729) && (c <= 1730))
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1731) && (c <= 1739))
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1740)
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1741)
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1742)
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1743)
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1744) && (c <= 1745))
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1746) && (c <= 1747))
            {
                return ArabicShapeJoiningType.R;
            }
            // 1748, 1750 to 1756 and 1758 to 1773 pass every test without a match, so their result
            // comes from the category lookup.
            if (c == 1749)
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1757)
            {
                return ArabicShapeJoiningType.U;
            }
            if ((c >= 1774) && (c <= 1775))
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1786) && (c <= 1788))
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1791)
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1808)
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1810) && (c <= 1812))
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1813) && (c <= 1817))
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1818) && (c <= 1821))
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1822)
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1823) && (c <= 1831))
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1832)
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1833)
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1834)
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1835)
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1836)
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1837) && (c <= 1838))
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1839)
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1869)
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1870) && (c <= 1880))
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1881) && (c <= 1883))
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1884) && (c <= 1898))
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1899) && (c <= 1900))
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1901) && (c <= 1904))
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 1905)
            {
                return ArabicShapeJoiningType.R;
            }
            if (c == 1906)
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1907) && (c <= 1908))
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1909) && (c <= 1911))
            {
                return ArabicShapeJoiningType.D;
            }
            if ((c >= 1912) && (c <= 1913))
            {
                return ArabicShapeJoiningType.R;
            }
            if ((c >= 1914) && (c <= 1919))
            {
                return ArabicShapeJoiningType.D;
            }
            // The tests jump from 1919 to 1994, so code units in that gap are classified only by
            // category.
            if ((c >= 1994) && (c <= 2026))
            {
                return ArabicShapeJoiningType.D;
            }
            if (c == 2042)
            {
                return ArabicShapeJoiningType.C;
            }
            // 8205 is tested before the category lookup, so it returns C whatever its category is.
            if (c == 8205)
            {
                return ArabicShapeJoiningType.C;
            }
            // Reached only when none of the explicit tests matched.
            UnicodeGeneralCategory category = UnicodeCharacterDataResolver.GetUnicodeGeneralCategory(c);

            // Mn, Me and Cf map to T, and this is the only path that returns T.
            if (((category == UnicodeGeneralCategory.Mn) || (category == UnicodeGeneralCategory.Me)) || (category == UnicodeGeneralCategory.Cf))
            {
                return ArabicShapeJoiningType.T;
            }
            // Any other category, for example an uppercase letter, returns U.
            return ArabicShapeJoiningType.U;
        }

        /// <summary>
        /// Returns the stored character for this code unit and form, or ch unchanged when the pair
        /// has no entry. The caller chooses the form; this method does not look at the neighbouring
        /// characters.
        /// </summary>
        public static char GetArabicCharacterByLetterForm(char ch, LetterForm form)
        {
            // Packs the pair the same way as the table keys. For ch 1576 with form value 1, key =
            // 1576 | 65536 = 67112, which the table holds. Form values outside 0 to 3 give keys
            // the table never contains, so those calls return ch.
            int key = ch | (((int) form) << 0x10);

            // ContainsKey runs first because the indexer yields null for a missing key, and
            // unboxing null to char would throw.
            if (charForms.ContainsKey(key))
            {
                // The values were stored as char, so this cast unboxes them directly.
                return (char) charForms[key];
            }
            return ch;
        }
    }
}
