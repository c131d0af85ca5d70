using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
}
