/// <summary>
/// Three request kinds: NONE is the zero default, followed by REVIEW and RESIST.
/// </summary>
public enum FirstRequest
{
    NONE = 0,
    REVIEW = 1,
    RESIST = 2,
}
