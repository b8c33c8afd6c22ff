/// <summary>
/// Wraps text in NGUI color markup, so "x" gives "[ff9900]x[-]".
/// </summary>
public class Utility
{
    public static string OrangeColor(string text)
    {
        return "[ff9900]" + text + "[-]";
    }
}
