/*
 * Holds a spell's name and description, each generated as a change-notifying property starting
 * empty.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

public partial class WikiSpellViewModel : ObservableObject
{
    [ObservableProperty]
    private string name = string.Empty;

    [ObservableProperty]
    private string description = string.Empty;
}
