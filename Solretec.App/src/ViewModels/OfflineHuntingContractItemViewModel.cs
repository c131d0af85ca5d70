namespace Solretec.App.ViewModels;

/// <summary>Hunting contracts completed in one area while away.</summary>
public sealed class OfflineHuntingContractItemViewModel(string name, int count)
{
    public string Name { get; } = name;
    public string GainLabel => $"×{count}";
}
