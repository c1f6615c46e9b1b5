// Stand-in for the third-party ZPlayerPrefs secure prefs (not here): Initialize keeps the password
// and salt for later use; nothing reads them yet.
public static class ZPlayerPrefs
{
    static string password;
    static string salt;

    public static void Initialize(string newPassword, string newSalt)
    {
        password = newPassword;
        salt = newSalt;
    }
}
