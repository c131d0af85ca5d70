/*
 * Carries an authentication outcome: success carries the account; failure carries an error message
 * and a network-failure flag.
 */
namespace Solretec.Core.Accounts;

/// <summary>Result of an login or token-refresh attempt.</summary>
public sealed record AuthResult(
    bool Success,
    Account? Account,
    string? Error,
    bool IsNetworkFailure = false)
{
    /// <summary>
    /// Error is null and IsNetworkFailure is false.
    /// </summary>
    public static AuthResult Ok(Account account) => new(true, account, null);
    /// <summary>
    /// Account is always null here.
    /// </summary>
    public static AuthResult Fail(string error, bool isNetworkFailure = false) => new(false, null, error, isNetworkFailure);
}
