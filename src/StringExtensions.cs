/// <summary>
/// String helpers that tolerate null: FormatWith returns an empty string for a null format and
/// otherwise applies string.Format.
/// </summary>
public static class StringExtensions
{
    public static string FormatWith(this string str, params object[] args)
    {
        if (str == null) return string.Empty;

        return string.Format(str, args);
    }

    public static bool IsNullOrEmpty(this string str) { return string.IsNullOrEmpty(str); }
}
