/*
 * Starts the Avalonia desktop app and installs a Ctrl+C handler that saves game state, asks the UI
 * thread to shut down, and forces the process to exit after three seconds if the app has not
 * closed by then.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Media;
using Avalonia.Threading;
using Solretec.App.ViewModels;

namespace Solretec.App;

internal sealed class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        Console.CancelKeyPress += (_, e) =>
        {
            // Cancelling stops the runtime from ending the process at once, so the save and the
            // orderly shutdown can run.
            e.Cancel = true;
            // Blocks the handler until the save finishes, so state is written before shutdown is
            // requested.
            GameService.Current.SaveAsync().GetAwaiter().GetResult();

            // Выйти из UI-потока (требуется для Avalonia)
            var lifetime = Avalonia.Application.Current?.ApplicationLifetime
                as IClassicDesktopStyleApplicationLifetime;
            if (lifetime is not null)
            {
                // The handler runs off the UI thread, so Shutdown is posted to it.
                Dispatcher.UIThread.Post(() => lifetime.Shutdown());
            }

            // Страховка на случай если UI-поток не ответит
            new System.Threading.Thread(() =>
            {
                // Being a background thread, it does not keep the process alive if the normal
                // shutdown ends it first.
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(3));
                Environment.Exit(0);
            })
            { IsBackground = true }.Start();
        };
        // Blocks until the desktop lifetime ends.
        BuildAvaloniaApp()
            .StartWithClassicDesktopLifetime(args);
    }

    // Avalonia configuration, don't remove; also used by visual designer.
    public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .WithInterFont()
            .With(new Avalonia.Media.FontManagerOptions
            {
                FontFallbacks = new List<Avalonia.Media.FontFallback>
                {
                    new() { FontFamily = new FontFamily("Segoe UI Emoji") },
                    new() { FontFamily = new FontFamily("Noto Color Emoji") },
                    new() { FontFamily = new FontFamily("Apple Color Emoji") },
                }
            })
            .LogToTrace();
}
