using Avalonia.Controls;
using CommunityToolkit.Mvvm.Messaging;
using Solretec.App.Messages;
using Solretec.App.Services;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>
/// Defines the <see cref="CombatView" />.
/// </summary>
public partial class CombatView : UserControl
{
    #region Fields

    /// <summary>
    /// Defines the _vm.
    /// </summary>
    private readonly MainWindowViewModel? _vm;

    /// <summary>
    /// Defines the _factsService.
    /// </summary>
    private readonly FactsService? _factsService;

    /// <summary>
    /// Defines the _factTickCache.
    /// </summary>
    private readonly Dictionary<string, List<TickInfo>?> _factTickCache = [];

    /// <summary>
    /// Stores suggestion tile references for optimized updates without rebuilding UI.
    /// Key is a unique identifier combining fact name, skill name, and tile index.
    /// </summary>
    private readonly Dictionary<string, SuggestionTileReference> _suggestionTileReferences = [];

    #endregion
}
