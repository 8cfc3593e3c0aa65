// Stand-in for Acr.UserDialogs: prints alerts, toasts and loading on the device's screen;
// confirm, prompt and action sheet take their answer from the device (the next input line).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum InputType { Default, Number }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
        public Action OnAction { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
        public string CancelText { get; set; } = "Anuluj";
        public Action<bool> OnAction { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text) { Ok = ok; Text = text; }
        public bool Ok { get; }
        public string Text { get; }
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
        public string CancelText { get; set; } = "Anuluj";
        public string Placeholder { get; set; }
        public bool IsCancellable { get; set; } = true;
        public InputType InputType { get; set; }
        public Action<PromptResult> OnAction { get; set; }
    }

    public interface IProgressDialog : IDisposable
    {
        void Show();
        void Hide();
    }

    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);
        IDisposable Alert(AlertConfig config);
        IDisposable Confirm(ConfirmConfig config);
        IDisposable Prompt(PromptConfig config);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        private static void Print(string line) => StandIn.Device.Print(line);

        public IDisposable Alert(string message, string title = null, string okText = null)
            => Alert(new AlertConfig { Message = message, Title = title, OkText = okText ?? "OK" });

        /// <summary>
        /// Unlike Acr.UserDialogs, which shows the alert and calls OnAction only once the user taps
        /// OK, this stub prints the alert and calls OnAction at once, before it returns.
        /// </summary>
        public IDisposable Alert(AlertConfig config)
        {
            Print($"[alert] {(string.IsNullOrEmpty(config.Title) ? "" : config.Title + ": ")}{config.Message}");
            config.OnAction?.Invoke();
            return new Progress(null);
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            Print($"[confirm] {config.Title}: {config.Message} ({config.OkText}=y / {config.CancelText}=n)");
            var answer = (StandIn.Device.ReadAnswer() ?? "").Trim().ToLowerInvariant();
            // Where the library waits for a tap, this stub takes the next typed answer: "y",
            // "yes", "t", "tak" or the OK text, in any case, count as OK, and anything else or no
            // answer counts as cancel.
            config.OnAction?.Invoke(answer == "y" || answer == "yes" || answer == "t" || answer == "tak" || answer == config.OkText?.ToLowerInvariant());
            return new Progress(null);
        }

        public IDisposable Prompt(PromptConfig config)
        {
            Print($"[prompt] {config.Title} {config.Message} ({config.Placeholder})");
            var answer = StandIn.Device.ReadAnswer();
            // No typed answer gives a result with Ok false and empty text, as a cancelled prompt.
            config.OnAction?.Invoke(new PromptResult(answer != null, answer ?? ""));
            return new Progress(null);
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            Print($"[choose] {title}");
            for (var i = 0; i < buttons.Length; i++)
                Print($"  {i + 1}. {buttons[i]}");
            Print($"  0. {cancel}");
            var answer = StandIn.Device.ReadAnswer();
            return Task.FromResult(int.TryParse(answer, out var n) && n >= 1 && n <= buttons.Length ? buttons[n - 1] : cancel);
        }

        public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
        {
            Print($"[toast] {title}");
            return new Progress(null);
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true)
        {
            var progress = new Progress(title);
            if (show)
                progress.Show();
            return progress;
        }

        private class Progress : IProgressDialog
        {
            private readonly string title;
            private bool shown;
            public Progress(string title) { this.title = title; }
            public void Show() { if (!shown && !string.IsNullOrEmpty(title)) Print($"[loading] {title}"); shown = true; }
            public void Hide() { shown = false; }
            public void Dispose() => Hide();
        }
    }
}
