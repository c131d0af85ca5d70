/*
 * Builds a bordered panel in code that shows a title above a list of stat bonus rows, each row a
 * name beside a value. Text comes from bindings against the inherited DataContext: the panel reads
 * Title and StatBonuses, each row reads StatName and Value. Brushes come from resource
 * observables, so colors follow resource changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
	public WikiView()
	{
		InitializeComponent();
	}

	private void InitializeComponent()
    {
        global::Avalonia.Markup.Xaml.XamlLoader.Load((object)this);
    }

	private static Control BuildStatBonusPanel()
	{
		var panel = new Border
		{
			BorderThickness = new Thickness(1),
			CornerRadius = new CornerRadius(8),
			Padding = new Thickness(16, 12, 16, 12),
			Margin = new Thickness(0, 0, 0, 10)
		};
		// An observable rather than a one-time lookup lets the brush resolve once the border joins
		// a tree that holds the resource, and update if it changes.
		panel.Bind(Border.BackgroundProperty, panel.GetResourceObservable("SolretecPanelBrush"));
		panel.Bind(Border.BorderBrushProperty, panel.GetResourceObservable("SolretecBorderBrush"));

		var content = new StackPanel
		{
			Spacing = 8
		};
		panel.Child = content;

		var title = new TextBlock
		{
			FontSize = 13,
			FontWeight = FontWeight.SemiBold
		};
		title.Bind(TextBlock.TextProperty, new Binding("Title"));
		title.Bind(TextBlock.ForegroundProperty, title.GetResourceObservable("SolretecTextBrush"));
		content.Children.Add(title);

		var bonuses = new ItemsControl
		{
			ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow())
		};
		bonuses.Bind(ItemsControl.ItemsSourceProperty, new Binding("StatBonuses"));
		content.Children.Add(bonuses);

		return panel;
	}

	private static Control BuildStatBonusRow()
	{
		var row = new Grid
		{
			ColumnDefinitions = new ColumnDefinitions("*,Auto"),
			Margin = new Thickness(0, 0, 0, 4)
		};

		var name = new TextBlock
		{
			FontSize = 12,
			VerticalAlignment = VerticalAlignment.Center
		};
		Grid.SetColumn(name, 0);
		name.Bind(TextBlock.TextProperty, new Binding("StatName"));
		name.Bind(TextBlock.ForegroundProperty, name.GetResourceObservable("SolretecLabelBrush"));
		row.Children.Add(name);

		var value = new TextBlock
		{
			FontSize = 12,
			FontWeight = FontWeight.SemiBold,
			Margin = new Thickness(12, 0, 0, 0),
			VerticalAlignment = VerticalAlignment.Center
		};
		Grid.SetColumn(value, 1);
		value.Bind(TextBlock.TextProperty, new Binding("Value"));
		value.Bind(TextBlock.ForegroundProperty, value.GetResourceObservable("SolretecAccentBrush"));
		row.Children.Add(value);

		return row;
	}
}
