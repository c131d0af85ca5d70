namespace Solretec.App.ViewModels;

/// <summary>
/// One block of a mechanics article: prose or a formula (<see cref="Text"/>, <see cref="IsFormula"/>), or in a key-number
/// section a <see cref="Label"/> with its <see cref="Value"/>.
/// </summary>
public sealed class WikiMechanicsBlockViewModel
{
    public string Text { get; init; } = "";
    public bool IsFormula { get; init; }
    public string Label { get; init; } = "";
    public string Value { get; init; } = "";
    public bool IsKeyOnly { get; init; }
}
