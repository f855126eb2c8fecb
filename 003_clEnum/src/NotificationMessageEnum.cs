/*
 * Numeric codes for the password-key, username and password-reset notification messages.
 */
namespace clEnum
{
    public enum NotificationMessageEnum
    {
        PasswordKey = 49,
        Username = 50,
        PasswordReset = 93
    }
}
