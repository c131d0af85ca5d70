/*
 * Builds the visual tree for one area page as a vertical StackPanel. From top to bottom it holds a
 * back link, a banner image, a title, a row with the combat level and slayer requirement, an
 * italic description, a one-pixel rule and a list of enemies. Bindings use one of two paths:
 * ItemPath reads from each element's own DataContext, while RootPath reaches through the element
 * named "WikiRoot" to its DataContext. Every element is created inside BeginInit/EndInit and
 * pushed onto the shared context's parent stack while it is configured. The enemy rows are not
 * built here: Build_8 builds them later, when the list applies its template.
 */
#pragma warning disable 1591

namespace Solretec.App.Views
{
    using global::Avalonia;
    using global::Avalonia.Controls;
    using global::Avalonia.Controls.Documents;
    using global::Avalonia.Data.Converters;
    using global::Avalonia.Data.Core;
    using global::Avalonia.Input;
    using global::Avalonia.Layout;
    using global::Avalonia.Markup.Xaml.MarkupExtensions;
    using global::Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
    using global::Avalonia.Markup.Xaml.Templates;
    using global::Avalonia.Markup.Xaml.XamlIl.Runtime;
    using global::Avalonia.Media;
    using global::Avalonia.Media.Imaging;
    using global::Avalonia.Media.Immutable;
    using global::System;
    using global::System.ComponentModel;
    using global::Solretec.App.ViewModels;

    public partial class WikiView : global::Avalonia.Controls.UserControl
    {
        private partial class XamlClosure_46
        {
            public static unsafe object Build_7(global::System.IServiceProvider serviceProvider)
            {
                // Shared runtime context that every helper below reads and changes, so each
                // PushParent/PopParent pair and each set/clear of ProvideTargetProperty must stay
                // balanced, or later bindings and resource lookups resolve against the wrong
                // element.
                var context = CreateContext(serviceProvider);

                // One-step path read from the target's own DataContext through
                // INotifyPropertyChanged, so the bound value updates when that object raises a
                // change for the property.
                global::Avalonia.Data.CompiledBindingPathBuilder ItemPath(IPropertyInfo property) =>
                    new global::Avalonia.Data.CompiledBindingPathBuilder()
                        .Property(property, PropertyInfoAccessorFactory.CreateInpcPropertyAccessor);

                // Three-step path: find "WikiRoot" in the name scope, read its DataContext as an
                // Avalonia property, then read the given property from that object. This lets an
                // element reach the outer data whatever its own DataContext is.
                global::Avalonia.Data.CompiledBindingPathBuilder RootPath(IPropertyInfo property) =>
                    new global::Avalonia.Data.CompiledBindingPathBuilder()
                        .ElementName(context.AvaloniaNameScope, "WikiRoot")
                        .Property((IPropertyInfo)StyledElement.DataContextProperty, PropertyInfoAccessorFactory.CreateAvaloniaPropertyAccessor)
                        .Property(property, PropertyInfoAccessorFactory.CreateInpcPropertyAccessor);

                // The converter is optional; when it is null the binding passes values through
                // unconverted.
                void Bind(AvaloniaObject target, AvaloniaProperty property, global::Avalonia.Data.CompiledBindingPathBuilder path, IValueConverter converter = null)
                {
                    var extension = new CompiledBindingExtension(path.Build());
                    if (converter != null)
                        extension.Converter = converter;
                    // ProvideValue reads the target property from the context, so it is set only
                    // for this call and cleared afterwards so it cannot carry over to the next
                    // extension.
                    context.ProvideTargetProperty = property;
                    var binding = extension.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    target.Bind(property, binding);
                }

                // Resolves a StaticResource by key once, at build time, searching from the parents
                // currently on the context stack. It therefore runs after the target is pushed,
                // and the value does not follow later changes to the resource.
                void SetResource(AvaloniaObject target, AvaloniaProperty property, string key)
                {
                    context.ProvideTargetProperty = property;
                    object value = new StaticResourceExtension(key).ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    target.SetValue(property, value);
                }

                var root = new StackPanel();
                // Set before any child is added so lookups made during the build can reach the
                // root.
                context.IntermediateRoot = root;
                ((ISupportInitialize)root).BeginInit();
                // Matched by the final PopParent before root's EndInit; each element below follows
                // the same push, configure, pop, EndInit order.
                context.PushParent(root);
                root.Spacing = 0.0;
                root.Margin = new Thickness(40.0, 36.0, 40.0, 60.0);

                var backButton = new Button();
                ((ISupportInitialize)backButton).BeginInit();
                root.Children.Add(backButton);
                context.PushParent(backButton);
                // The command comes from WikiRoot's DataContext rather than from the item shown on
                // this page.
                Bind(backButton, Button.CommandProperty, RootPath(global::CompiledAvaloniaXaml.XamlIlHelpers.fde()));
                backButton.Background = new ImmutableSolidColorBrush(16777215U);
                // Zero border and padding make the button take up only the size of its text, and
                // the hand cursor at the end marks it as clickable.
                backButton.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
                backButton.Padding = new Thickness(0.0, 0.0, 0.0, 0.0);
                backButton.Margin = new Thickness(0.0, 0.0, 0.0, 20.0);
                backButton.HorizontalAlignment = HorizontalAlignment.Left;
                backButton.Cursor = new Cursor(StandardCursorType.Hand);

                var backText = new TextBlock();
                ((ISupportInitialize)backText).BeginInit();
                backButton.Content = backText;
                context.PushParent(backText);
                // The label also goes through RootPath, so it comes from the same outer object as
                // the command.
                Bind(backText, TextBlock.TextProperty, RootPath(global::CompiledAvaloniaXaml.XamlIlHelpers.fdg()));
                backText.FontSize = 13.0;
                SetResource(backText, TextBlock.ForegroundProperty, "SolretecLabelBrush");
                context.PopParent();
                ((ISupportInitialize)backText).EndInit();
                context.PopParent();
                ((ISupportInitialize)backButton).EndInit();

                var bannerBorder = new Border();
                ((ISupportInitialize)bannerBorder).BeginInit();
                root.Children.Add(bannerBorder);
                context.PushParent(bannerBorder);
                // IsNotNull hides the border whenever the bound value is null. The image below
                // binds the same property, so the banner only appears when there is something to
                // show.
                Bind(bannerBorder, Visual.IsVisibleProperty, ItemPath(global::CompiledAvaloniaXaml.XamlIlHelpers.ffc()), ObjectConverters.IsNotNull);
                // ClipToBounds together with the fixed 200 height and the 10 corner radius crops
                // the image to rounded corners.
                bannerBorder.ClipToBounds = true;
                bannerBorder.Height = 200.0;
                bannerBorder.CornerRadius = new CornerRadius(10.0, 10.0, 10.0, 10.0);
                bannerBorder.Margin = new Thickness(0.0, 0.0, 0.0, 20.0);

                var bannerImage = new Image();
                ((ISupportInitialize)bannerImage).BeginInit();
                bannerBorder.Child = bannerImage;
                context.PushParent(bannerImage);
                Bind(bannerImage, Image.SourceProperty, ItemPath(global::CompiledAvaloniaXaml.XamlIlHelpers.ffc()));
                // UniformToFill scales the image until it covers the whole border, and clipping
                // removes the overflow. Centring keeps the middle of the image visible.
                bannerImage.Stretch = Stretch.UniformToFill;
                bannerImage.HorizontalAlignment = HorizontalAlignment.Center;
                bannerImage.VerticalAlignment = VerticalAlignment.Center;
                // Asks for high-quality resampling because the bitmap is usually scaled to fit the
                // banner.
                RenderOptions.SetBitmapInterpolationMode(bannerImage, BitmapInterpolationMode.HighQuality);
                context.PopParent();
                ((ISupportInitialize)bannerImage).EndInit();
                context.PopParent();
                ((ISupportInitialize)bannerBorder).EndInit();

                var titleText = new TextBlock();
                ((ISupportInitialize)titleText).BeginInit();
                root.Children.Add(titleText);
                context.PushParent(titleText);
                Bind(titleText, TextBlock.TextProperty, ItemPath(global::CompiledAvaloniaXaml.XamlIlHelpers.ffe()));
                titleText.FontSize = 28.0;
                titleText.FontWeight = FontWeight.Bold;
                SetResource(titleText, TextBlock.ForegroundProperty, "SolretecAccentBrush");
                titleText.Margin = new Thickness(0.0, 0.0, 0.0, 8.0);
                context.PopParent();
                ((ISupportInitialize)titleText).EndInit();

                var detailsPanel = new StackPanel();
                ((ISupportInitialize)detailsPanel).BeginInit();
                root.Children.Add(detailsPanel);
                context.PushParent(detailsPanel);
                // Horizontal row whose children sit 20 apart, so a hidden slayer entry leaves only
                // the combat level.
                detailsPanel.Orientation = Orientation.Horizontal;
                detailsPanel.Spacing = 20.0;
                detailsPanel.Margin = new Thickness(0.0, 0.0, 0.0, 12.0);

                var combatLevelText = new TextBlock();
                ((ISupportInitialize)combatLevelText).BeginInit();
                detailsPanel.Children.Add(combatLevelText);
                context.PushParent(combatLevelText);
                combatLevelText.FontSize = 13.0;
                SetResource(combatLevelText, TextBlock.ForegroundProperty, "SolretecLabelBrush");
                // The text is built from a fixed label Run, a separate space inline and a bound
                // value Run, so the value can have its own brush and weight.
                combatLevelText.Inlines.Add(new Run { Text = "Recommended Combat Level: " });
                combatLevelText.Inlines.Add(" ");
                var combatLevelValue = new Run();
                ((ISupportInitialize)combatLevelValue).BeginInit();
                context.PushParent(combatLevelValue);
                // Only the value Run is bound; its SemiBold weight and text brush set it apart
                // from the label colour.
                Bind(combatLevelValue, Run.TextProperty, ItemPath(global::CompiledAvaloniaXaml.XamlIlHelpers.ffg()));
                SetResource(combatLevelValue, TextElement.ForegroundProperty, "SolretecTextBrush");
                combatLevelValue.FontWeight = FontWeight.SemiBold;
                context.PopParent();
                ((ISupportInitialize)combatLevelValue).EndInit();
                combatLevelText.Inlines.Add(combatLevelValue);
                context.PopParent();
                ((ISupportInitialize)combatLevelText).EndInit();

                var slayerText = new TextBlock();
                ((ISupportInitialize)slayerText).BeginInit();
                detailsPanel.Children.Add(slayerText);
                context.PushParent(slayerText);
                // IsVisible is bound with no converter, so the source property itself supplies the
                // visibility value for this entry.
                Bind(slayerText, Visual.IsVisibleProperty, ItemPath(global::CompiledAvaloniaXaml.XamlIlHelpers.ffi()));
                slayerText.FontSize = 13.0;
                SetResource(slayerText, TextBlock.ForegroundProperty, "SolretecLabelBrush");
                slayerText.Inlines.Add(new Run { Text = "Slayer required: " });
                slayerText.Inlines.Add(" ");
                var slayerValue = new Run();
                ((ISupportInitialize)slayerValue).BeginInit();
                context.PushParent(slayerValue);
                // Same pattern as the combat level: a fixed label plus a bound, emphasised value.
                Bind(slayerValue, Run.TextProperty, ItemPath(global::CompiledAvaloniaXaml.XamlIlHelpers.ffk()));
                SetResource(slayerValue, TextElement.ForegroundProperty, "SolretecTextBrush");
                slayerValue.FontWeight = FontWeight.SemiBold;
                context.PopParent();
                ((ISupportInitialize)slayerValue).EndInit();
                slayerText.Inlines.Add(slayerValue);
                context.PopParent();
                ((ISupportInitialize)slayerText).EndInit();
                // Pops detailsPanel after both of its children are finished.
                context.PopParent();
                ((ISupportInitialize)detailsPanel).EndInit();

                var descriptionText = new TextBlock();
                ((ISupportInitialize)descriptionText).BeginInit();
                root.Children.Add(descriptionText);
                context.PushParent(descriptionText);
                Bind(descriptionText, TextBlock.TextProperty, ItemPath(global::CompiledAvaloniaXaml.XamlIlHelpers.ffm()));
                descriptionText.FontSize = 14.0;
                descriptionText.FontStyle = FontStyle.Italic;
                SetResource(descriptionText, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
                // Wrapping with a fixed 22 line height at size 14 gives long descriptions even
                // spacing across lines.
                descriptionText.TextWrapping = TextWrapping.Wrap;
                descriptionText.LineHeight = 22.0;
                descriptionText.Margin = new Thickness(0.0, 0.0, 0.0, 20.0);
                context.PopParent();
                ((ISupportInitialize)descriptionText).EndInit();

                var separator = new Border();
                ((ISupportInitialize)separator).BeginInit();
                root.Children.Add(separator);
                context.PushParent(separator);
                // A one-unit-high Border filled with the border brush serves as a horizontal rule
                // between the description and the list.
                separator.Height = 1.0;
                SetResource(separator, Border.BackgroundProperty, "SolretecBorderBrush");
                separator.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                context.PopParent();
                ((ISupportInitialize)separator).EndInit();

                var enemyList = new ItemsControl();
                ((ISupportInitialize)enemyList).BeginInit();
                root.Children.Add(enemyList);
                context.PushParent(enemyList);
                // Each item of the bound collection is rendered with enemyTemplate.
                Bind(enemyList, ItemsControl.ItemsSourceProperty, ItemPath(global::CompiledAvaloniaXaml.XamlIlHelpers.ffo()));
                var enemyTemplate = new DataTemplate();
                // The template is on the parent stack while it is set up, so the context handed to
                // its deferred content sees it as a parent.
                context.PushParent(enemyTemplate);
                // The template only matches items of type WikiEnemyViewModel.
                enemyTemplate.DataType = typeof(WikiEnemyViewModel);
                // Nothing is built yet: the factory keeps a pointer to Build_8 and this context,
                // and calls Build_8 each time the template is applied to an item.
                enemyTemplate.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)&Build_8, context);
                context.PopParent();
                enemyList.ItemTemplate = enemyTemplate;
                context.PopParent();
                ((ISupportInitialize)enemyList).EndInit();

                // Closes the push made right after root was created, leaving the stack as it was
                // before this method ran.
                context.PopParent();
                ((ISupportInitialize)root).EndInit();
                return root;
            }
        }
    }
}
