using System.Windows.Input;

namespace Solretec.App.ViewModels;

/// <summary>A local character to import into an online account; online accounts are a later issue, so none is listed yet.</summary>
public sealed class MigratableCharacterViewModel
{
    public string Name => "";
    public int TotalLevel => 0;
    public string? Error => null;
    public bool IsBusy => false;
    public ICommand ImportCommand => ProfileSelectViewModel.Later;
    public ICommand DismissCommand => ProfileSelectViewModel.Later;
    public ICommand NeverAskCommand => ProfileSelectViewModel.Later;
}
