namespace Valtanix.Localization.Nbidi
{
    /// <summary>
    /// The Unicode general categories, in the order of System.Globalization.UnicodeCategory.
    /// </summary>
    public enum UnicodeGeneralCategory
    {
        Lu, Ll, Lt, Lm, Lo,
        Mn, Mc, Me,
        Nd, Nl, No,
        Zs, Zl, Zp,
        Cc, Cf, Cs, Co,
        Pc, Pd, Ps, Pe, Pi, Pf, Po,
        Sm, Sc, Sk, So,
        Cn
    }
}
