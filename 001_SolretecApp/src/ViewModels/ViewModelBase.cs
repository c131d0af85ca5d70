using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>Base of the page view models: the ones <see cref="ViewLocator"/> shows as pages.</summary>
public abstract class ViewModelBase : ObservableObject
{
}
