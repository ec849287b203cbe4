/// <summary>
/// Texts of the current language. The keys are the English texts, and English is the only
/// language, so a key is its own text.
/// </summary>
public static class StrUtil
{
    public static string GetText(string key)
    {
        return key;
    }
}
