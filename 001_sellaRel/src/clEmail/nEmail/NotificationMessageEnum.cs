/*
 * Ids of the stored notification messages that sign-in help sends.
 */
namespace clEmail.nEmail
{
    public enum NotificationMessageEnum
    {
        PasswordKey = 49,
        Username = 50,
        PasswordReset = 93
    }
}
