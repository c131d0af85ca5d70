// Stand-in for the sign-in server (online accounts), which this machine can't reach: the folder named by the
// SOLRETEC_SIGN_IN_SERVER environment variable plays the server. Its file `account` holds the name of the account
// signed in ("Play online" writes it, "Log out" deletes it) and its folder `characters` holds the characters kept for
// that account, one JSON save each, like the local saves. With the variable unset there is no online play.
namespace Solretec.App;

public static class SignInServer
{
    public const string Setting = "SOLRETEC_SIGN_IN_SERVER";

    private static string? Root => Environment.GetEnvironmentVariable(Setting) is { Length: > 0 } root ? root : null;

    private static string AccountFile => Path.Combine(Root!, "account");

    public static bool IsAvailable => Root is not null;

    /// <summary>The account signed in; null when signed out or when there is no server.</summary>
    public static string? AccountName => IsAvailable && File.Exists(AccountFile) ? File.ReadAllText(AccountFile).Trim() : null;

    /// <summary>The signed-in account's characters.</summary>
    public static string CharactersDirectory => Path.Combine(Root!, "characters");

    public static void SignIn(string accountName)
    {
        Directory.CreateDirectory(Root!);
        File.WriteAllText(AccountFile, accountName);
    }

    public static void SignOut() => File.Delete(AccountFile);
}
