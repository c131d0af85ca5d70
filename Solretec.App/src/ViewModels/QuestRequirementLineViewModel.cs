using Avalonia.Media;

namespace Solretec.App.ViewModels;

/// <summary>One objective of a quest not yet started, green when met, red when not.</summary>
public sealed record QuestRequirementLineViewModel(string Label, IBrush Brush);
