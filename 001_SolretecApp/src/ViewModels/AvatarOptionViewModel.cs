using System.Windows.Input;
using Avalonia.Media;

namespace Solretec.App.ViewModels;

/// <summary>A portrait to choose; portraits are a later issue, so no list holds one yet.</summary>
public sealed class AvatarOptionViewModel
{
    public string Name => "";
    public IImage? Image => null;
    public bool IsSelected => false;
    public ICommand SelectCommand => ProfileSelectViewModel.Later;
}
