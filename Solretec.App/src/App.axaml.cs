/*
 * Starts the desktop app with a login window and swaps it for a main window once login completes,
 * all sharing one set of services built at startup. A few captured locals (the current main
 * window, the account and its online flag, and an exit flag) are shared by the login callback, the
 * logout handshake and the shutdown handler. Logout waits for the main view model to raise
 * ClosePreparationCompleted, then closes the main window; if no window is the main one two seconds
 * later, a second login window with its own view model is built from the same services. Shutdown
 * is cancelled once so the view model or the online auth service can finish cleanup before the
 * process exits.
 */
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Solretec.App.ViewModels;
using Solretec.App.Views;
namespace Solretec.App;

public partial class App : Avalonia.Application
{
    /// <summary>
    /// Loads the XAML markup for this application class; it must run before any resources or styles
    /// declared in markup can be used.
    /// </summary>
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    /// <summary>
    /// Completes framework initialization.
    /// Wires up the login window and routes the completed login flow to the main window.
    /// </summary>
    public override void OnFrameworkInitializationCompleted()
    {
        // Windows and shutdown handling are wired only under the classic desktop lifetime; under
        // any other lifetime only the base call at the end runs.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            // Build all services at startup so they can be shared between
            // login and main window view models.
            var services = AppServices.Build(new DesktopAppPaths());
            var accountRepository = services.AccountRepository;
            var playerRepository = services.PlayerRepository;
            var offlineAuthService = services.OfflineAuthService;
            var preferencesStore = services.PreferencesStore;
            var migrationPreferencesStore = services.MigrationPreferencesStore;
            var onlineAuthService = services.OnlineAuthService;
            var syncingPlayerRepository = services.SyncingPlayerRepository;
            var onlinePlayerRepository = services.OnlinePlayerRepository;

            // The storage provider is looked up each time the picker needs it, so it follows
            // whichever window is desktop.MainWindow at that moment; with no main window the call
            // throws.
            var filePickerService = new StorageProviderFilePickerService(() =>
                desktop.MainWindow?.StorageProvider ?? throw new InvalidOperationException("No main window storage provider available."));

            // Resolved lazily in the same way as the file picker, from the current main window's
            // launcher.
            var urlLauncherService = new UrlLauncherService(() =>
                desktop.MainWindow?.Launcher ?? throw new InvalidOperationException("No main window launcher available."));

            // Fields used to coordinate login → main window transition.
            Avalonia.Controls.Window? loginWindow = null;
            // Set whenever a main window is shown and cleared on logout, so the busy handler and
            // the shutdown handler only act on a live window.
            MainWindow? mainWindow = null;
            // Kept with the online flag so shutdown can still close an online session when no main
            // window view model is available.
            Solretec.Core.Accounts.Account? currentAccount = null;
            var currentAccountIsOnline = false;
            // Set once shutdown begins; it stops repeat cleanup and keeps the delayed fallback
            // from opening a login window during exit.
            var isExiting = false;

            loginWindow = new LoginWindow
            {
                DataContext = new LoginFlowViewModel(
                    offlineAuthService,
                    onlineAuthService,
                    preferencesStore,
                    accountRepository,
                    playerRepository,
                    onlinePlayerRepository,
                    syncingPlayerRepository,
                    onLoginCompleted: (profile, isOffline, account, wasCreateNewOnline) =>
                    {
                        // Initialise the main window view model and window before closing the login window,
                        // so the application never enters a state with neither window open.
                        currentAccount = account;
                        // The callback reports offline mode, so the flag is inverted: isOffline
                        // true gives currentAccountIsOnline false.
                        currentAccountIsOnline = !isOffline;
                        var mainVm = new MainWindowViewModel(profile, offlineAuthService, preferencesStore, account, accountRepository, new DateStatisticsService(() => DateTime.UtcNow), playerRepository, onlineAuthService, migrationPreferencesStore, false, syncingPlayerRepository, filePickerService: filePickerService, urlLauncherService: urlLauncherService);
                        mainVm.PropertyChanged += (_, e) =>
                        {
                            // The mainWindow null check skips updates after logout has cleared the
                            // field, so a closing window is not touched.
                            if (e.PropertyName != nameof(MainWindowViewModel.IsBusy) || mainWindow is null) return;
                            var isBusy = mainVm.IsBusy;
                            mainWindow.LocationsTabView.IsEnabled = !isBusy;
                            mainWindow.PlayerDetailsTabView.IsEnabled = !isBusy;
                            mainWindow.ExperienceChartTabView.IsEnabled = !isBusy;
                            mainWindow.ActivityGraphTabView.IsEnabled = !isBusy;
                            mainWindow.HelpTabView.IsEnabled = !isBusy;
                            mainWindow.Cursor = isBusy
                                ? new Avalonia.Input.Cursor(Avalonia.Input.StandardCursorType.Wait)
                                : new Avalonia.Input.Cursor(Avalonia.Input.StandardCursorType.Arrow);
                        };

                        // Local function rather than a lambda so it can unsubscribe itself and run
                        // only once per main window.
                        void OnClosePreparationCompleted(object? sender, PropertyChangedEventArgs e)
                        {
                            if (e.PropertyName != nameof(MainWindowViewModel.ClosePreparationCompleted) || !mainVm.ClosePreparationCompleted)
                                return;
                            mainVm.PropertyChanged -= OnClosePreparationCompleted;

                            // The field is cleared before closing, so the busy handler and the
                            // shutdown handler no longer see the window being torn down.
                            var previousMain = mainWindow;
                            mainWindow = null;
                            if (previousMain is not null)
                            {
                                // The view model is detached before CloseForLogout, so the closing
                                // window no longer holds it as its DataContext.
                                previousMain.DataContext = null;
                                previousMain.CloseForLogout();
                            }

                            // Fallback: ensure lifetime always returns to the login window even if
                            // the main window close handshake stalls or loses its completion callback.
                            _ = Dispatcher.UIThread.InvokeAsync(async () =>
                            {
                                // After two seconds the fallback does nothing if any window has
                                // become the main window or shutdown has started.
                                await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(2));
                                if (desktop.MainWindow is not null || isExiting)
                                    return;

                                // A new login window and view model are built from the same shared
                                // service instances, so the data stores match the first login.
                                var fallbackLogin = new LoginWindow();
                                var fallbackOfflineAuthService = services.OfflineAuthService;
                                var fallbackOnlineAuthService = services.OnlineAuthService;
                                var fallbackPreferencesStore = services.PreferencesStore;
                                var fallbackAccountRepository = services.AccountRepository;
                                var fallbackPlayerRepository = services.PlayerRepository;
                                var fallbackMigrationPreferencesStore = services.MigrationPreferencesStore;
                                var fallbackSyncingPlayerRepository = services.SyncingPlayerRepository;
                                var fallbackOnlinePlayerRepository = services.OnlinePlayerRepository;

                                fallbackLogin.DataContext = new LoginFlowViewModel(
                                    fallbackOfflineAuthService,
                                    fallbackOnlineAuthService,
                                    fallbackPreferencesStore,
                                    fallbackAccountRepository,
                                    fallbackPlayerRepository,
                                    fallbackOnlinePlayerRepository,
                                    fallbackSyncingPlayerRepository,
                                    (p, off, acc, wasCreated) =>
                                    {
                                        // Writes the same captured locals as the first login, so
                                        // the shutdown handler sees the account chosen here.
                                        currentAccount = acc;
                                        currentAccountIsOnline = !off;
                                        // Mirrors the first main window setup, but no zoom
                                        // transform is attached to this window.
                                        var mainVmFallback = new MainWindowViewModel(p, fallbackOfflineAuthService, fallbackPreferencesStore, acc, fallbackAccountRepository, new DateStatisticsService(() => DateTime.UtcNow), fallbackPlayerRepository, fallbackOnlineAuthService, fallbackMigrationPreferencesStore, false, fallbackSyncingPlayerRepository, filePickerService: filePickerService, urlLauncherService: urlLauncherService);
                                        var mainWindowFallback = new MainWindow
                                        {
                                            DataContext = mainVmFallback
                                        };

                                        mainVmFallback.PropertyChanged += (_, args) =>
                                        {
                                            // No null check is needed here because the handler
                                            // uses its own captured window rather than the shared
                                            // field.
                                            if (args.PropertyName != nameof(MainWindowViewModel.IsBusy)) return;
                                            var isBusy = mainVmFallback.IsBusy;
                                            mainWindowFallback.LocationsTabView.IsEnabled = !isBusy;
                                            mainWindowFallback.PlayerDetailsTabView.IsEnabled = !isBusy;
                                            mainWindowFallback.ExperienceChartTabView.IsEnabled = !isBusy;
                                            mainWindowFallback.ActivityGraphTabView.IsEnabled = !isBusy;
                                            mainWindowFallback.HelpTabView.IsEnabled = !isBusy;
                                            mainWindowFallback.Cursor = isBusy
                                                ? new Avalonia.Input.Cursor(Avalonia.Input.StandardCursorType.Wait)
                                                : new Avalonia.Input.Cursor(Avalonia.Input.StandardCursorType.Arrow);
                                        };

                                        // On logout from this window the same fallback login
                                        // window is shown again at once, with no delayed fallback
                                        // step.
                                        void OnFallbackClosePreparationCompleted(object? fallbackSender, PropertyChangedEventArgs args)
                                        {
                                            if (args.PropertyName != nameof(MainWindowViewModel.ClosePreparationCompleted) || !mainVmFallback.ClosePreparationCompleted)
                                                return;
                                            mainVmFallback.PropertyChanged -= OnFallbackClosePreparationCompleted;

                                            var prevFallback = mainWindow;
                                            mainWindow = null;
                                            if (prevFallback is not null)
                                            {
                                                prevFallback.DataContext = null;
                                                prevFallback.CloseForLogout();
                                            }

                                            // The login window becomes the main window before it
                                            // is shown, so the lifetime always has a main window
                                            // to track.
                                            desktop.MainWindow = fallbackLogin;
                                            fallbackLogin.Show();
                                        }

                                        mainVmFallback.PropertyChanged += OnFallbackClosePreparationCompleted;

                                        // Updating the shared field lets the shutdown handler find
                                        // this view model and await its cleanup.
                                        mainWindow = mainWindowFallback;
                                        desktop.MainWindow = mainWindowFallback;
                                        mainWindowFallback.Show();
                                        // Hidden rather than closed, so its Closed handler does
                                        // not run and the window can be shown again on the next
                                        // logout.
                                        fallbackLogin.Hide();
                                    },
                                    playerRepository,
                                    migrationPreferencesStore,
                                    (Solretec.Core.Accounts.Account?)null,
                                    false,
                                    filePickerService: filePickerService);
                                // Closing this login window shuts the app down only when no main
                                // window is set and shutdown is not already under way.
                                fallbackLogin.Closed += (_, _) =>
                                {
                                    if (desktop.MainWindow is null && !isExiting)
                                    {
                                        // Last window closed and not exiting — fully terminate the app.
                                        desktop.Shutdown();
                                    }
                                };

                                desktop.MainWindow = fallbackLogin;
                                fallbackLogin.Show();
                            });
                        }

                        mainVm.PropertyChanged += OnClosePreparationCompleted;

                        var window = new MainWindow
                        {
                            DataContext = mainVm
                        };
                        // Scales only the content overlay, starting at 1:1; UpdateZoom adjusts it
                        // whenever the window is resized.
                        var scaleTransform = new Avalonia.Media.ScaleTransform(1, 1);
                        window.ContentOverlay.RenderTransform = scaleTransform;

                        // Window size at which the content is drawn at full scale.
                        const double baseWidth = 1063;
                        const double baseHeight = 761;

                        void UpdateZoom(double width, double height)
                        {
                            // Each ratio is clamped to 0.5 through 1.0. At 800 by 761 the ratios
                            // are about 0.753 and 1.0; at 400 wide the width ratio of about 0.376
                            // is raised to 0.5; any size above the base stays at 1.0, so content
                            // is never enlarged.
                            var scaleX = Math.Max(0.5, Math.Min(1.0, width / baseWidth));
                            var scaleY = Math.Max(0.5, Math.Min(1.0, height / baseHeight));

                            // Using the smaller ratio on both axes keeps the aspect ratio and
                            // makes the content fit both dimensions: 800 by 761 gives 0.753 for
                            // both.
                            var scale = Math.Min(scaleX, scaleY);
                            scaleTransform.ScaleX = scale;
                            scaleTransform.ScaleY = scale;
                            // Debug.WriteLine is conditional on the DEBUG symbol, so this trace is
                            // left out of release builds.
                            System.Diagnostics.Debug.WriteLine($"UpdateZoom called with width={width}, height={height}, scaleX={scaleX}, scaleY={scaleY}, scale={scale}");
                        }

                        // Sets an initial scale from the current bounds; if they are still zero,
                        // the clamp gives 0.5 until SizeChanged reports the real size.
                        UpdateZoom(window.Bounds.Width, window.Bounds.Height);
                        window.SizeChanged += (_, e) => UpdateZoom(e.NewSize.Width, e.NewSize.Height);

                        // The order here keeps a window on screen at every step: the new window
                        // becomes the main window and is shown before the login window is hidden.
                        mainWindow = window;
                        desktop.MainWindow = window;
                        window.Show();
                        loginWindow?.Hide();

                    },
                    playerRepository,
                    migrationPreferencesStore,
                    null,
                    false,
                    filePickerService: filePickerService)
            };

            // Under the classic desktop lifetime, the window assigned here is shown at startup.
            desktop.MainWindow = loginWindow;

            isExiting = false;

            // The first request is cancelled and cleanup is awaited; because isExiting is set
            // before the await, a later request skips this block and is not cancelled.
            desktop.ShutdownRequested += async (_, e) =>
            {
                if (!isExiting)
                {
                    e.Cancel = true;
                    isExiting = true;

                    // When a main window is open, its view model does the full close preparation.
                    if (mainWindow?.DataContext is MainWindowViewModel mainVm)
                    {
                        // Await the close preparation so the database save and online session
                        // cleanup complete before the process terminates.
                        await mainVm.CloseKeepingDatabaseAsync();
                    }
                    else if (currentAccount != null && currentAccountIsOnline)
                    {
                        // Fallback: if the main window hasn't been opened yet, still ensure
                        // the online session is cleared so it isn't left in an error state.
                        await onlineAuthService.SetOnlineSessionCurrentAsync(currentAccount.OnlineAccountId, false);
                        // The session is marked as not current before syncing stops, so it is
                        // cleared even if no main window ever opened.
                        await onlineAuthService.StopSyncAsync();
                    }

                    // Force immediate exit so no remaining thread keeps the process alive.
                    Environment.Exit(0);
                }
            };
        }

        // Runs for every lifetime type, including the non-desktop case where none of the wiring
        // above happens.
        base.OnFrameworkInitializationCompleted();
    }
}
