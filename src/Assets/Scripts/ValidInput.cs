/*
 * Static checks on user input. The first four return whether the whole string matches; the last
 * two return an empty string when valid, or else the message for
 * GlobalVariable.Instance.indexLanguage.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class ValidInput
{
    public static bool ValidCard(string value)
    {
        // Only 6 to 20 digits with nothing else, and no trimming, unlike the email and phone
        // checks.
        return Regex.IsMatch(value, @"^\d{6,20}$");
    }

    public static bool ValidDigit(string value)
    {
        return Regex.IsMatch(value, @"^\d+$");
    }

    public static bool ValidEmail(string value)
    {
        return Regex.IsMatch(value.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    public static bool ValidPhone(string value)
    {
        return Regex.IsMatch(value.Trim(), @"^\+?\d{9,12}$");
    }

    // 4-20 letters, digits or _
    public static string ValidLengthUserName(string value)
    {
        if (Regex.IsMatch(value, @"^\w{4,20}$"))
            return string.Empty;
        return DefineLanguage.NotifyUserNameLength[GlobalVariable.Instance.indexLanguage];
    }

    // 6-30 characters
    public static string ValidPassword(string value)
    {
        if (value.Length >= 6 && value.Length <= 30)
            return string.Empty;
        return DefineLanguage.NotifyPasswordLength[GlobalVariable.Instance.indexLanguage];
    }
}
