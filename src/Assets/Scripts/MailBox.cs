/// <summary>
/// Mail kinds: SUPPORT is 1 and ADS follows as 2.
/// </summary>
public enum MailBox
{
    SUPPORT = 1,
    ADS
}
