/*
 * A user control whose constructor only builds the layout declared in its markup.
 */
using CommunityToolkit.Mvvm.Messaging;
using Solretec.App.ViewModels;
using Avalonia.Controls;
using Avalonia.Threading;

namespace Solretec.App.Views
{
	public partial class SmithingView : UserControl
	{
		public SmithingView()
		{
			InitializeComponent();
		}
	}
}
