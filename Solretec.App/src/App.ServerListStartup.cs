/*
 * Starts the desktop app on a server list window and wires messenger handlers that link that list
 * to per-server windows. A create message builds a ServerMainViewModel from the connection, client
 * and the app's shared services, shows it in a MainWindow and hides the list. A removal message
 * deletes the matching list entry through its own command, and a stale-config message reconciles
 * the list with the server's config. The first shutdown request is held back until pending saves
 * are flushed, and then the app exits.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Solretec.App.Messaging;
using Solretec.App.ViewModels;
using Solretec.App.Views;
using Solretec.Core.Exceptions;
using Solretec.Core.Services;

namespace Solretec.App;

public partial class App : Avalonia.Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var configPath = ConfigPathService.Instance.Path;
            DataTemplates.Add(new ViewLocator());

            var vm = new ServerListViewModel
            {
                SettingsConfigPath = configPath
            };

            WeakReferenceMessenger.Default.Register<RoseCreateServerMessage>(this, (_, m) =>
            {
                var mainVm = new ServerMainViewModel(
                    m.Connection,
                    m.Client,
                    App.ConfigurationService,
                    App.ServerListManager,
                    App.HealthMonitor,
                    App.StaleConfigService
                );

                var mainWindow = new Views.MainWindow
                {
                    DataContext = mainVm
                };

                mainWindow.Show();

                // The list view model is only hidden, not replaced, so the same instance captured
                // by these handlers keeps receiving removal and reconcile messages.
                vm.IsVisible = false;
            });

            WeakReferenceMessenger.Default.Register<RoseServerRemovedMessage>(this, (_, m) =>
            {
                // Entries are matched on the raw connection URI; when nothing matches, the message
                // has no effect.
                var target = vm.Origins.FirstOrDefault(x => x.Connection.Raw == m.Uri);

                if (target is not null)
                {
                    target.DeleteCommand.Execute(null);
                }
            });

            WeakReferenceMessenger.Default.Register<StaleConfigDetectedMessage>(this, (_, msg) =>
            {
                vm.ReconcileWithServer(msg.Config);
            });

            desktop.MainWindow = new ServerListView
            {
                DataContext = vm
            };

            // The first request is cancelled so the flush can finish; shutdown then resumes once
            // it completes.
            var pendingSavesFlushed = false;
            desktop.ShutdownRequested += async (_, e) =>
            {
                // The second request, raised by desktop.Shutdown() below, passes through without
                // being cancelled.
                if (pendingSavesFlushed)
                {
                    return;
                }

                // Cancel has to be set before the first await, because the async handler returns
                // to the event's raiser at that point and the flag is read then.
                e.Cancel = true;
                await OnShutdownRequestedAsync();
                pendingSavesFlushed = true;
                desktop.Shutdown();
            };
        }

        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// Errors are logged and swallowed, so a failed flush does not block shutdown.
    /// </summary>
    private static async Task OnShutdownRequestedAsync()
    {
        try
        {
            // CancellationToken.None puts no time limit on the flush.
            await App.ServerListManager.FlushAllPendingSaveAsync(System.Threading.CancellationToken.None);
            Console.WriteLine("[App] All pending saves flushed before shutdown");
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"[App] Error during shutdown cleanup: {ex.Message}");
        }
    }
}
