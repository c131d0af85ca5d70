/*
 * Builds three pieces of UI for the App: a horizontal stack panel with 4-unit spacing, a rounded
 * badge with an optional 14×14 icon and a small semibold label, and a data template for
 * ICraftingCardViewModel. Each builder makes a context from the service provider and sets it as
 * IntermediateRoot. Every element is bracketed by BeginInit/EndInit and PushParent/PopParent, so
 * resource lookups and bindings resolve against the current parent chain. Each markup-extension
 * value is produced by setting ProvideTargetProperty, calling ProvideValue, then clearing the
 * property again.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Solretec.App.ViewModels;

namespace Solretec.App;

public partial class App : Application
{
    private partial class XamlClosure_1
    {
        public static object Build_28(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            context.IntermediateRoot = new StackPanel();
            var panel = (StackPanel)context.IntermediateRoot;
            panel.BeginInit();
            // Template priority lets local values set later on the panel override these two
            // settings.
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
            panel.SetValue(StackPanel.SpacingProperty, 4d, BindingPriority.Template);
            panel.EndInit();
            return panel;
        }

        public static object Build_29(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            context.IntermediateRoot = new Border();
            var badge = (Border)context.IntermediateRoot;
            badge.BeginInit();
            context.PushParent(badge);

            // The badge is pushed first so this lookup can search up through it. The brush is
            // resolved once and set, not bound.
            var background = new StaticResourceExtension("SolretecIconBgBrush");
            context.ProvideTargetProperty = Border.BackgroundProperty;
            var backgroundValue = background.ProvideValue(context);
            context.ProvideTargetProperty = null;
            badge.SetValue(Border.BackgroundProperty, backgroundValue);
            // The icon is 14 high, and 2+2 vertical padding gives 18 when it shows. A radius of 10
            // is above half of that, so the ends come out fully round.
            badge.CornerRadius = new CornerRadius(10);
            badge.Padding = new Thickness(4, 2, 4, 2);

            // The tooltip follows the single property step given by bhy. The INPC accessor updates
            // it whenever the data context raises PropertyChanged.
            var tip = new CompiledBindingExtension(new CompiledBindingPathBuilder()
                .Property(CompiledAvaloniaXaml.XamlIlHelpers.bhy(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                .Build());
            context.ProvideTargetProperty = ToolTip.TipProperty;
            var tipBinding = tip.ProvideValue(context);
            context.ProvideTargetProperty = null;
            badge.Bind(ToolTip.TipProperty, tipBinding);

            // Its BeginInit here is matched by the EndInit after the label, so the panel finishes
            // initializing only once both children are added.
            var content = new StackPanel();
            content.BeginInit();
            badge.Child = content;
            context.PushParent(content);
            content.Orientation = Orientation.Horizontal;
            content.Spacing = 3;

            var icon = new Image();
            icon.BeginInit();
            content.Children.Add(icon);
            context.PushParent(icon);

            // The image source and its visibility are bound to separate properties, so the icon
            // can be hidden without clearing its source.
            var source = new CompiledBindingExtension(new CompiledBindingPathBuilder()
                .Property(CompiledAvaloniaXaml.XamlIlHelpers.bia(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                .Build());
            context.ProvideTargetProperty = Image.SourceProperty;
            var sourceBinding = source.ProvideValue(context);
            context.ProvideTargetProperty = null;
            icon.Bind(Image.SourceProperty, sourceBinding);

            var visibility = new CompiledBindingExtension(new CompiledBindingPathBuilder()
                .Property(CompiledAvaloniaXaml.XamlIlHelpers.bic(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                .Build());
            context.ProvideTargetProperty = Visual.IsVisibleProperty;
            var visibilityBinding = visibility.ProvideValue(context);
            context.ProvideTargetProperty = null;
            icon.Bind(Visual.IsVisibleProperty, visibilityBinding);

            // The size is fixed and Uniform keeps the aspect ratio. High-quality interpolation
            // smooths bitmaps scaled down to 14 pixels.
            icon.Width = 14;
            icon.Height = 14;
            icon.Stretch = Stretch.Uniform;
            RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
            // Pops mirror the pushes in reverse order; here and at the end, icon, label, content
            // and badge unwind innermost first.
            context.PopParent();
            icon.EndInit();

            var label = new TextBlock();
            label.BeginInit();
            content.Children.Add(label);
            context.PushParent(label);

            var text = new CompiledBindingExtension(new CompiledBindingPathBuilder()
                .Property(CompiledAvaloniaXaml.XamlIlHelpers.bif(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                .Build());
            context.ProvideTargetProperty = TextBlock.TextProperty;
            var textBinding = text.ProvideValue(context);
            context.ProvideTargetProperty = null;
            label.Bind(TextBlock.TextProperty, textBinding);

            label.FontSize = 10;
            label.FontWeight = FontWeight.SemiBold;

            var foreground = new StaticResourceExtension("SolretecAccentBrush");
            context.ProvideTargetProperty = TextBlock.ForegroundProperty;
            var foregroundValue = foreground.ProvideValue(context);
            context.ProvideTargetProperty = null;
            label.SetValue(TextBlock.ForegroundProperty, foregroundValue);
            context.PopParent();
            label.EndInit();

            context.PopParent();
            content.EndInit();
            context.PopParent();
            badge.EndInit();
            return badge;
        }

        /// <summary>
        /// unsafe is needed only to take the function pointer to Build_31 below.
        /// </summary>
        public static unsafe object Build_30(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var template = new DataTemplate();
            context.PushParent(template);
            // Setting DataType limits this template to items that are ICraftingCardViewModel
            // instances.
            template.DataType = typeof(ICraftingCardViewModel);
            // Build_31 is passed as a function pointer with this context, so the content is built
            // when the template is applied, not here.
            template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                (nint)(delegate*<IServiceProvider, object>)&Build_31, context);
            context.PopParent();
            return template;
        }
    }
}
