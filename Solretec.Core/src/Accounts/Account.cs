namespace Solretec.Core.Accounts;

/// <summary>The signed-in account an <see cref="AuthResult"/> carries.</summary>
public sealed class Account
{
    public Guid Id { get; set; }
    public string UserName { get; set; } = "";
}
