#nullable disable
namespace Solretec.App.Views {
    partial class CombatArenaView : global::Avalonia.Controls.UserControl {
        private partial class XamlClosure_5 {
            public static object Build_12(global::System.IServiceProvider e) {
                global::Avalonia.Controls.StackPanel root = new global::Avalonia.Controls.StackPanel();
                root.Spacing = 1;

                global::Avalonia.Controls.TextBlock dungeonLabel = new global::Avalonia.Controls.TextBlock();
                root.Children.Add(dungeonLabel);
                dungeonLabel.Bind(global::Avalonia.Controls.TextBlock.TextProperty, new global::Avalonia.Data.Binding("DungeonDescription"));
                dungeonLabel.FontSize = 10.5;
                dungeonLabel.FontWeight = (global::Avalonia.Media.FontWeight)600;
                dungeonLabel.Foreground = new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(4284717346U);
                dungeonLabel.TextTrimming = global::Avalonia.Media.TextTrimming.CharacterEllipsis;

                global::Avalonia.Controls.TextBlock actionLogText = new global::Avalonia.Controls.TextBlock();
                root.Children.Add(actionLogText);
                actionLogText.Bind(global::Avalonia.Controls.TextBlock.TextProperty, new global::Avalonia.Data.Binding("ActionLog"));
                actionLogText.FontSize = 10;
                actionLogText.Bind(global::Avalonia.Controls.TextBlock.ForegroundProperty, actionLogText.GetResourceObservable("SolretecTextMutedBrush"));
                actionLogText.TextWrapping = global::Avalonia.Media.TextWrapping.Wrap;

                return root;
            }

            public static object Build_13(global::System.IServiceProvider e) {
                global::Avalonia.Controls.WrapPanel panel = new global::Avalonia.Controls.WrapPanel();
                return panel;
            }

            public static object Build_14(global::System.IServiceProvider e) {
                global::Avalonia.Controls.Button button = new global::Avalonia.Controls.Button();
                button.Bind(global::Avalonia.Controls.Button.CommandProperty, new global::Avalonia.Data.Binding("Command"));
                button.Bind(global::Avalonia.Input.InputElement.IsEnabledProperty, new global::Avalonia.Data.Binding("!IsQueuedPrayer"));
                button.Classes.Add("qprayer");
                global::Avalonia.StyledElementExtensions.BindClass(button, "active", new global::Avalonia.Data.Binding("IsQueuedPrayer"), null);
                button.Bind(global::Avalonia.Controls.ToolTip.TipProperty, new global::Avalonia.Data.Binding("TooltipTitle"));

                global::Avalonia.Controls.Panel content = new global::Avalonia.Controls.Panel();
                button.Content = content;

                global::Avalonia.Controls.Image prayerIcon = new global::Avalonia.Controls.Image();
                content.Children.Add(prayerIcon);
                prayerIcon.Bind(global::Avalonia.Controls.Image.SourceProperty, new global::Avalonia.Data.Binding("PrayerIcon"));
                prayerIcon.Bind(global::Avalonia.Visual.IsVisibleProperty, new global::Avalonia.Data.Binding("HasPrayerIcon"));
                prayerIcon.Stretch = global::Avalonia.Media.Stretch.Uniform;
                prayerIcon.Margin = new global::Avalonia.Thickness(5, 5, 5, 5);
                global::Avalonia.Media.RenderOptions.SetBitmapInterpolationMode(prayerIcon, global::Avalonia.Media.Imaging.BitmapInterpolationMode.HighQuality);

                global::Avalonia.Controls.TextBlock fallbackGlyph = new global::Avalonia.Controls.TextBlock();
                content.Children.Add(fallbackGlyph);
                fallbackGlyph.Text = "🙏";
                fallbackGlyph.Bind(global::Avalonia.Visual.IsVisibleProperty, new global::Avalonia.Data.Binding("!HasPrayerIcon"));
                fallbackGlyph.FontSize = 11;
                fallbackGlyph.HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Center;
                fallbackGlyph.VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center;

                return button;
            }

            public static object Build_15(global::System.IServiceProvider e) {
                global::Avalonia.Controls.StackPanel panel = new global::Avalonia.Controls.StackPanel();
                panel.SetValue(global::Avalonia.Controls.StackPanel.OrientationProperty, global::Avalonia.Layout.Orientation.Horizontal, global::Avalonia.Data.BindingPriority.Template);
                panel.SetValue(global::Avalonia.Controls.StackPanel.SpacingProperty, 4d, global::Avalonia.Data.BindingPriority.Template);
                return panel;
            }

            public static object Build_16(global::System.IServiceProvider e) {
                global::Avalonia.Controls.Border badge = new global::Avalonia.Controls.Border();
                badge.Background = new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(4289942591U);
                badge.CornerRadius = new global::Avalonia.CornerRadius(10, 10, 10, 10);
                badge.MinWidth = 28;
                badge.Height = 20;
                badge.Padding = new global::Avalonia.Thickness(6, 0, 6, 0);
                badge.Bind(global::Avalonia.Visual.OpacityProperty, new global::Avalonia.Data.Binding("Opacity"));
                badge.Bind(global::Avalonia.Visual.IsVisibleProperty, new global::Avalonia.Data.Binding("HasStatus"));

                global::Avalonia.Controls.TextBlock statusTimeText = new global::Avalonia.Controls.TextBlock();
                badge.Child = statusTimeText;
                statusTimeText.Bind(global::Avalonia.Controls.TextBlock.TextProperty, new global::Avalonia.Data.Binding("StatusTimeLabel"));
                statusTimeText.FontSize = 11;
                statusTimeText.FontWeight = (global::Avalonia.Media.FontWeight)700;
                statusTimeText.Foreground = new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(uint.MaxValue);
                statusTimeText.HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Center;
                statusTimeText.VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center;
                statusTimeText.TextAlignment = global::Avalonia.Media.TextAlignment.Center;

                return badge;
            }
        }
    }
}
