using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Solretec.App.ViewModels;

namespace Solretec.App;

/// <summary>
/// Shows a page view model with <c>Solretec.App.Views.&lt;Name&gt;View</c>, found by the view model's short
/// name, so view models in sub-namespaces (ViewModels.Activities) map as well. Matches page view models only.
/// </summary>
public sealed class ViewLocator : IDataTemplate
{
    public Control? Build(object? data)
    {
        var name = "Solretec.App.Views." + data!.GetType().Name.Replace("ViewModel", "View");
        var type = typeof(ViewLocator).Assembly.GetType(name);
        return type is null ? new TextBlock { Text = "Not Found: " + name } : (Control)Activator.CreateInstance(type)!;
    }

    public bool Match(object? data) => data is ViewModelBase;
}
