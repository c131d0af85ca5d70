/*
 * A user control that loads its XAML layout through InitializeComponent. Its data-context handler
 * only passes the change to the base class.
 */
using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Solretec.App.Converters;

namespace Solretec.App;

public partial class EventCardControl : UserControl
{
    public EventCardControl()
    {
        InitializeComponent();
    }

    protected override void OnDataContextChanged(EventArgs e)
    {
        base.OnDataContextChanged(e);
    }
}
