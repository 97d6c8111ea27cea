using System.Globalization;

/// <summary>
/// Money amounts as short text.
/// </summary>
public static class GK
{
    private static readonly string[] Suffix = { "", "K", "M", "B", "T" };

    /// <summary>
    /// 950 gives "950", 1500 gives "1.5K", 2000000 gives "2M": scaled by thousands, at most one
    /// decimal.
    /// </summary>
    public static string BigNumber(float Chislo)
    {
        int st = 0;
        while (Chislo >= 1000 && Chislo < float.PositiveInfinity && st < Suffix.Length - 1)
        {
            Chislo /= 1000;
            st++;
        }
        return Chislo.ToString("0.#", CultureInfo.InvariantCulture) + Suffix[st];
    }
}
