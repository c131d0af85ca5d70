/*
 * Loads the application-level XAML markup into this Application when Avalonia calls Initialize.
 */
using Avalonia;
using Avalonia.Markup.Xaml;
using Avalonia.Controls;
using Solretec.App.Builders;
using Solretec.App.Services;
using Solretec.App.ViewModels;
using Solretec.Core.Interfaces;
using Solretec.Core.Services;

namespace Solretec.App;

public partial class App : Application
{
  public override void Initialize()
  {
    // Reads the markup tied to this App class into the current instance.
    AvaloniaXamlLoader.Load(this);
  }
}
