/*
 * Exposes Xamarin.Forms device facilities through an interface: platform, idiom and flags,
 * main-thread dispatch, assemblies, named sizes, opening URIs and timers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BELNEREN.Patient.Services.Interfaces {
    /// <summary>
    /// Describes the functionality of the device.
    /// </summary>
    public interface IDeviceService {
        IReadOnlyList<string> Flags { get; }

        TargetIdiom Idiom { get; }

        DeviceInfo Info { get; }

        bool IsInvokeRequired { get; }

        /// <summary>
        /// The only property with a setter; flags and idiom change through SetFlags, SetIdiom and
        /// SetTargetIdiom instead.
        /// </summary>
        IPlatformServices PlatformServices { get; set; }

        string RuntimePlatform { get; }

        void BeginInvokeOnMainThread(Action action);

        Assembly[] GetAssemblies();

        /// <summary>
        /// The three GetNamedSize overloads resolve a NamedSize against an element type or an
        /// element instance, and the third adds useOldSizes.
        /// </summary>
        double GetNamedSize(NamedSize size, Type targetElementType);

        double GetNamedSize(NamedSize size, Element targetElement);

        double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes);

        void OpenUri(Uri uri);

        void SetFlags(IReadOnlyList<string> flags);

        void SetIdiom(TargetIdiom value);

        void SetTargetIdiom(TargetIdiom value);

        void StartTimer(TimeSpan interval, Func<bool> callback);
    }
}
