using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Arena page: six action, three target and three reaction toggles (wired by CombatArenaView's code-behind)
/// and a status line naming the ones that are on.
/// </summary>
public sealed partial class CombatArenaViewModel : ViewModelBase
{
    private readonly bool[] _actions = new bool[6];
    private readonly bool[] _targets = new bool[3];
    private readonly bool[] _reactions = new bool[3];

    public CombatArenaViewModel() => UpdateStatus();

    [ObservableProperty] private string _statusText = "";

    public void ToggleActionButton(int index) => Toggle(_actions, index);

    public void ToggleTargetButton(int index) => Toggle(_targets, index);

    public void ToggleReactionButton(int index) => Toggle(_reactions, index);

    private void Toggle(bool[] toggles, int index)
    {
        toggles[index] = !toggles[index];
        UpdateStatus();
    }

    private void UpdateStatus() =>
        StatusText = $"Actions: {On(_actions)} · Targets: {On(_targets)} · Reactions: {On(_reactions)}";

    private static string On(bool[] toggles) =>
        toggles.Any(t => t) ? string.Join(", ", toggles.Select((on, i) => on ? i + 1 : 0).Where(n => n > 0)) : "none";
}
