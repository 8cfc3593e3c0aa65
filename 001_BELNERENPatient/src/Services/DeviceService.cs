/*
 * Implements IDeviceService by forwarding each property and method straight to the static
 * Xamarin.Forms Device class, with no logic of its own. Callers such as BaseViewModel depend on
 * the interface, so the static platform API sits behind one injectable object.
 */
using System.Collections.Generic;
using BELNEREN.Patient.Services.Interfaces;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Services
{
    [ExcludeFromCoverage]
    public class DeviceService : IDeviceService
    {
        public IReadOnlyList<string> Flags => Device.Flags;

        public TargetIdiom Idiom => Device.Idiom;

        public Xamarin.Forms.Internals.DeviceInfo Info => Device.Info;

        public bool IsInvokeRequired => Device.IsInvokeRequired;

        /// <summary>
        /// Unlike the other members this one also writes: setting it replaces
        /// Device.PlatformServices, which is process-wide static state shared by every
        /// DeviceService instance.
        /// </summary>
        public Xamarin.Forms.Internals.IPlatformServices PlatformServices
        {
            get => Device.PlatformServices;
            set => Device.PlatformServices = value;
        }

        public string RuntimePlatform => Device.RuntimePlatform;

        /// <summary>
        /// The action is queued for the UI thread, and this call returns without waiting for it to
        /// run.
        /// </summary>
        public void BeginInvokeOnMainThread(System.Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }

        public System.Reflection.Assembly[] GetAssemblies()
        {
            return Device.GetAssemblies();
        }

        public double GetNamedSize(NamedSize size, System.Type targetElementType)
        {
            return Device.GetNamedSize(size, targetElementType);
        }

        public double GetNamedSize(NamedSize size, Element targetElement)
        {
            return Device.GetNamedSize(size, targetElement);
        }

        public double GetNamedSize(NamedSize size, System.Type targetElementType, bool useOldSizes)
        {
            return Device.GetNamedSize(size, targetElementType, useOldSizes);
        }

        public void OpenUri(System.Uri uri)
        {
            Device.OpenUri(uri);
        }

        public void SetFlags(IReadOnlyList<string> flags)
        {
            Device.SetFlags(flags);
        }

        public void SetIdiom(TargetIdiom value)
        {
            Device.SetIdiom(value);
        }

        public void SetTargetIdiom(TargetIdiom value)
        {
            Device.SetTargetIdiom(value);
        }

        /// <summary>
        /// Device.StartTimer keeps calling the callback at each interval while it returns true and
        /// stops once it returns false.
        /// </summary>
        public void StartTimer(System.TimeSpan interval, System.Func<bool> callback)
        {
            Device.StartTimer(interval, callback);
        }
    }
}
