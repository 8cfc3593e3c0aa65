using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Common.Testing
{
    /// <summary>Marks code that coverage reports leave out.</summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class ExcludeFromCoverageAttribute : Attribute
    {
    }
}

namespace Xamarin.Common.Concurrency
{
    /// <summary>
    /// Collapses repeated calls under one key: the action runs once, when no other call under the
    /// same key has come for the given time.
    /// </summary>
    public static class Debouncer
    {
        private static readonly Dictionary<string, CancellationTokenSource> pending = new Dictionary<string, CancellationTokenSource>();

        public static void Execute(int milliseconds, Action action, [CallerMemberName] string key = "")
            => Execute(milliseconds, () => { action(); return Task.CompletedTask; }, key);

        public static async void Execute(int milliseconds, Func<Task> action, [CallerMemberName] string key = "")
        {
            var cancellation = new CancellationTokenSource();
            lock (pending)
            {
                if (pending.TryGetValue(key, out var earlier))
                    earlier.Cancel();
                pending[key] = cancellation;
            }
            try
            {
                await Task.Delay(milliseconds, cancellation.Token);
            }
            catch (TaskCanceledException)
            {
                return;
            }
            lock (pending)
            {
                if (pending.TryGetValue(key, out var current) && current == cancellation)
                    pending.Remove(key);
            }
            await action();
        }
    }
}

namespace Xamarin.Common.ComponentModel
{
    /// <summary>A bindable value: raises a change of "Value" when it is set.</summary>
    public class ObservableProperty<T> : INotifyPropertyChanged
    {
        private readonly Action<T> onChanging;
        private readonly Action<T> onChanged;
        private T value;

        public ObservableProperty(T value) : this(null, null, value)
        {
        }

        public ObservableProperty(Action<T> onChanging, Action<T> onChanged, T value)
        {
            this.onChanging = onChanging;
            this.onChanged = onChanged;
            this.value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                onChanging?.Invoke(value);
                this.value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                onChanged?.Invoke(value);
            }
        }
    }
}

namespace Xamarin.Common.Timing
{
    public static class SystemTime
    {
        public static DateTime Current => DateTime.Now;
    }
}

namespace Xamarin.Common
{
}
