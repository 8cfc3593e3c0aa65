using System;
using System.Collections.Generic;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace BELNEREN.Patient.ViewModel
{
    /// <summary>
    /// Serves ServiceLocator.Current from SimpleIoc.Default; the .NET Standard build of MVVM Light
    /// has a SimpleIoc that is not itself an IServiceLocator.
    /// </summary>
    public class SimpleIocServiceLocator : ServiceLocatorImplBase
    {
        public static readonly SimpleIocServiceLocator Default = new SimpleIocServiceLocator();

        protected override object DoGetInstance(Type serviceType, string key)
            => key == null ? SimpleIoc.Default.GetInstance(serviceType) : SimpleIoc.Default.GetInstance(serviceType, key);

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            => SimpleIoc.Default.GetAllInstances(serviceType);
    }
}
