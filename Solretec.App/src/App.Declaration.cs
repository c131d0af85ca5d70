namespace Solretec.App;

using Avalonia;

/// <summary>Avalonia UI application.</summary>
public partial class App : Application
{
}
