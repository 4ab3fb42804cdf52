using System.Numerics;

public class DamageText
{
    private static readonly string[] UNITS = { "", "万", "億", "兆", "京", "垓", "秭", "穣", "溝", "澗", "正", "載", "極",
        "恒河沙", "阿僧祇", "那由他", "不可思議", "無量大数" };

    /// <summary>
    /// Numbers of 10000 and more in Japanese 4-digit units, the two leading groups:
    /// 123456789 gives "1億2345万", 200000000 gives "2億".
    /// </summary>
    public static string DamageTextChanger(BigInteger value)
    {
        string digits = value.ToString();
        if (value < 10000)
        {
            return digits;
        }
        int group = (digits.Length - 1) / 4;
        int headLength = digits.Length - group * 4;
        string text = digits.Substring(0, headLength) + UNITS[group];
        int second = int.Parse(digits.Substring(headLength, 4));
        if (second != 0)
        {
            text += second + UNITS[group - 1];
        }
        return text;
    }
}
