/*
 * Sets up the desktop application. XAML loading is followed by theme resources, and at framework
 * start the code builds account, authentication, preference and player-repository services, starts
 * a game session on the locally loaded player and shows a login window. Local functions share
 * captured state (current account, online flag, current main and login windows), so that
 * authentication swaps the login window for a fresh main window and returning to login swaps back,
 * closing the old window and disposing its view model. Save conflicts raised by a game service
 * open a modal dialog on the UI thread, and shutdown waits until the current game has been saved.
 */
using System;
using System.IO;
using System.Net.Http;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Avalonia.Threading;
using Solretec.App.Networking;
using Solretec.App.Networking.Versioning;
using Solretec.App.ViewModels;
using Solretec.App.Views;
using Solretec.Core.Accounts;
using Solretec.Core.Network;
using Solretec.Core.PlayerModel;
using Solretec.Core.Repositories;
using Solretec.Core.Serialization;

namespace Solretec.App;

public partial class App : Application
{
    public override void Initialize()
    {
        // XAML resources load first; the indexer assignments in AddThemeResources then replace any
        // XAML entry with the same key.
        AvaloniaXamlLoader.Load(this);
        AddThemeResources();
    }

    /// <summary>
    /// Keys are plain strings, so a renamed key is not caught at compile time.
    /// </summary>
    private void AddThemeResources()
    {
        Resources["DisplayFont"] = new FontFamily("avares://Solretec.App/Assets/Fonts#Cinzel Decorative");
        Resources["BackgroundBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF100E12));
        Resources["SurfaceBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF16131A));
        Resources["PanelBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF1C171F));
        Resources["RaisedBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF221E26));
        Resources["BorderBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF2E2630));
        Resources["AccentDeepBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF6B3A52));
        Resources["AccentBrush"] = new SolidColorBrush(Color.FromUInt32(0xFFED93B1));
        Resources["GoldBrush"] = new SolidColorBrush(Color.FromUInt32(0xFFE0B15C));
        Resources["TextBrush"] = new SolidColorBrush(Color.FromUInt32(0xFFF1EFE8));
        Resources["TextMutedBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF8A7A82));
        Resources["TextDimBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF5C4450));
        Resources["FlatButtonTheme"] = CreateFlatButtonTheme();
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // Only the classic desktop lifetime gets windows and services; any other lifetime goes
        // straight to the base call.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            // These locals are filled inside the try block and captured by the local functions
            // below, which read their current values when called; the null-forgiving operators
            // there rely on the try block having completed.
            Account? currentAccount = null;
            bool currentAccountIsOnline = false;
            HttpClient? apiHttpClient = null;
            UrlLauncherService? urlLauncherService = null;
            JsonPlayerRepository? playerRepository = null;
            SyncingPlayerRepositoryAdapter? onlinePlayerRepository = null;
            ISyncingPlayerRepository? syncingPlayerRepository = null;
            IMigrationPreferencesStore? migrationPreferencesStore = null;
            IAccountRepository? accountRepository = null;
            IAuthService? offlineAuthService = null;
            HttpAuthService? onlineAuthService = null;
            ILoginPreferencesStore? preferencesStore = null;
            AppServices? services = null;

            // The local functions reference loginWindow before it is assigned, so it starts as
            // default and OnAuthenticated closes it through a null-conditional call.
            LoginWindow loginWindow = default!;

            // Set by the first shutdown request so that the request after saving is not cancelled
            // again.
            bool isExiting = false;

            // Registers the fonts embedded under this assets URI so font families pointing into
            // it, such as DisplayFont, can resolve.
            Avalonia.Media.FontManager.Current.AddFontCollection(
                new Avalonia.Media.EmbeddedFontCollection(
                    new Uri("avares://Solretec.App/Assets/Fonts"),
                    new Uri("avares://Solretec.App/Assets/Fonts")));

            // Placeholder with no DataContext and never shown; the first authentication closes it
            // as the old main window.
            MainWindow mainWindow = new();

            // The launcher and storage provider are looked up on each use from desktop.MainWindow,
            // because that property moves between the login and main windows.
            urlLauncherService = new UrlLauncherService(() => desktop.MainWindow?.Launcher);

            var filePickerService = new StorageProviderFilePickerService(
                () => desktop.MainWindow?.StorageProvider);

            // Online sign-ins use the syncing adapter; offline ones use the bare JSON repository,
            // so the autosave and tracking decorators apply only online.
            void OnAuthenticated(Player player, bool isNewCharacter, Account account, bool isOnline)
            {
                currentAccount = account;
                currentAccountIsOnline = isOnline;
                IPlayerRepository repository = isOnline ? onlinePlayerRepository! : playerRepository!;
                WireConflictHandler(GameService.Initialize(player, repository, isNewCharacter, true));

                // The new window is shown and made the main window before the old windows close,
                // which keeps at least one window open throughout the swap.
                MainWindow oldMainWindow = mainWindow;
                mainWindow = new MainWindow
                {
                    DataContext = new MainWindowViewModel(
                        ShowLogin,
                        services!.AppUpdateService,
                        urlLauncherService!)
                };
                desktop.MainWindow = mainWindow;
                mainWindow.Show();

                loginWindow?.Close();
                oldMainWindow?.Close();
                (oldMainWindow?.DataContext as IDisposable)?.Dispose();
            }

            // Saves the running game before the login window replaces the main window. The
            // previous account and online flag go to the new login flow.
            async void ShowLogin()
            {
                await GameService.Current.SaveAsync();
                MainWindow oldMainWindow = mainWindow;

                loginWindow = new LoginWindow
                {
                    DataContext = new LoginFlowViewModel(
                        offlineAuthService!,
                        onlineAuthService!,
                        preferencesStore!,
                        accountRepository!,
                        playerRepository!,
                        onlinePlayerRepository!,
                        syncingPlayerRepository!,
                        OnAuthenticated,
                        playerRepository!,
                        migrationPreferencesStore!,
                        currentAccount,
                        currentAccountIsOnline,
                        filePickerService)
                };
                desktop.MainWindow = loginWindow;
                loginWindow.Show();
                oldMainWindow?.Close();
                (oldMainWindow?.DataContext as IDisposable)?.Dispose();
            }

            // GameService.Initialize returns a new service each time, so every session needs this
            // subscription; the startup session is wired at the end of
            // OnFrameworkInitializationCompleted.
            void WireConflictHandler(GameService service)
            {
                service.SaveConflicted += OnSaveConflicted;
            }

            void OnSaveConflicted(object? sender, SaveConflictedEventArgs e)
            {
                // Post queues the dialog on the UI thread whichever thread raised the event.
                Dispatcher.UIThread.Post(() => ShowConflictResolutionUi(e.LocalPlayer, e.ServerPlayer));
            }

            async void ShowConflictResolutionUi(Player local, Player server)
            {
                // Captured so that keeping the local save resumes the service that conflicted,
                // even if GameService.Current changes meanwhile.
                GameService conflictingService = GameService.Current;
                // Declared before the view model so its callbacks can close the dialog; it is
                // assigned before ShowDialog, so it is set before any button can fire a callback.
                ConflictResolutionWindow? dialog = null;
                var viewModel = new ConflictResolutionViewModel(
                    local,
                    server,
                    () =>
                    {
                        conflictingService.ResumeAfterConflict();
                        dialog?.Close();
                    },
                    () =>
                    {
                        // Keeping the server save starts a new session on the server player with
                        // the online repository and wires its conflict handler.
                        WireConflictHandler(GameService.Initialize(server, onlinePlayerRepository!, false, false));
                        dialog?.Close();
                    },
                    onlinePlayerRepository!,
                    "This character has conflicting saves",
                    "A save on this device never reached the server, and the server now has a different one. Pick which to keep — the other will be lost.",
                    "This device",
                    "Keep this device's save");
                dialog = new ConflictResolutionWindow { DataContext = viewModel };
                // Modal to whatever mainWindow holds when the dialog opens.
                await dialog.ShowDialog(mainWindow);
            }

            // The first request is cancelled while the game saves; Shutdown then proceeds, and
            // isExiting makes any later request return without cancelling.
            async void OnShutdownRequested(object? sender, ShutdownRequestedEventArgs e)
            {
                if (isExiting) return;
                e.Cancel = true;
                isExiting = true;
                await GameService.Current.SaveAsync();
                desktop.Shutdown(0);
            }

            try
            {
                string authDir = Path.Combine(PathHelper.GetDataDirectory(), "auth-cache");
                // CreateDirectory does nothing if the directory already exists.
                Directory.CreateDirectory(authDir);
                string oldAccountPath = Path.Combine(PathHelper.GetDataDirectory(), "accounts.json");

                accountRepository = new JsonAccountRepository(Path.Combine(authDir, "accounts.json"));
                // Migrates the accounts file from the data-directory root into the auth-cache
                // repository.
                var legacyMigration = new AccountRepositoryMigration(oldAccountPath, accountRepository);
                legacyMigration.Run();
                if (legacyMigration.Outcome == MigrationOutcome.ParseError)
                {
                    // Rename the unreadable file so a future startup doesn't re-trigger.
                    string backup = oldAccountPath + ".corrupted";
                    // A failed rename is ignored so startup continues; the file then stays in
                    // place and is seen again next start.
                    try { File.Move(oldAccountPath, backup); } catch { }
                }
                offlineAuthService = new OfflineAuthService(accountRepository);
                preferencesStore = new JsonLoginPreferencesStore(authDir);

                // The environment variable, when set, overrides the default base URL.
                string apiBaseUrl = System.Environment.GetEnvironmentVariable("SOLRETEC_API_BASE_URL")
                    ?? LoginFlowViewModel.DefaultApiBaseUrl;
                // Trimming and re-adding gives exactly one trailing slash. HttpClient resolves
                // relative paths against the base, so a base ending in /api becomes /api/ and
                // "login" maps to /api/login; without the slash it would replace the api segment.
                // The five-second timeout applies to every request on this client.
                apiHttpClient = new HttpClient
                {
                    BaseAddress = new Uri(apiBaseUrl.TrimEnd('/') + "/"),
                    Timeout = TimeSpan.FromSeconds(5)
                };
                onlineAuthService = new HttpAuthService(apiHttpClient);

                services = AppServices.Create();
                migrationPreferencesStore = new JsonMigrationPreferencesStore(Path.Combine(PathHelper.GetDataDirectory(), "preferences"));
                // Must load before the autosave settings below are read.
                migrationPreferencesStore.Load();

                // Decorator chain: JSON storage, then optional debounced autosave that reports
                // failures to the UI log, then tracking, then the syncing adapter on the shared
                // HTTP client.
                playerRepository = new JsonPlayerRepository();
                IPlayerRepository inner = playerRepository;
                if (migrationPreferencesStore.AutosaveOnActionEnabled)
                {
                    inner = new AutosavingPlayerRepositoryDecorator(
                        inner,
                        migrationPreferencesStore.AutosaveOnActionDebounce,
                        onSaveFailure: services.UiLogService.PostPlayerMessage);
                }
                inner = new TrackingPlayerRepositoryDecorator(inner);
                onlinePlayerRepository = new SyncingPlayerRepositoryAdapter(inner, apiHttpClient);
                syncingPlayerRepository = onlinePlayerRepository;

                // Starts a session before login so that GameService.Current exists for the
                // conflict wiring, ShowLogin and the shutdown save.
                GameService.Initialize(
                    playerRepository.Load(),
                    playerRepository,
                    false);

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
                        OnAuthenticated,
                        playerRepository,
                        migrationPreferencesStore,
                        filePickerService: filePickerService)
                };
                // The desktop lifetime shows this window when it starts.
                desktop.MainWindow = loginWindow;
            }
            catch (Exception exception)
            {
                // Logs to debug output and rethrows, so a wiring failure still stops startup.
                System.Diagnostics.Debug.WriteLine($"[App] Startup auth wiring failed: {exception}");
                System.Diagnostics.Debug.Flush();
                throw;
            }
            // Reached only if the try block succeeded.
            desktop.ShutdownRequested += OnShutdownRequested;

            WireConflictHandler(GameService.Current);
        }

        base.OnFrameworkInitializationCompleted();
    }
}
