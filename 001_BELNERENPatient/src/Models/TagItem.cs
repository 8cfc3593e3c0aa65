/*
 * Holds a single Name string and nothing else.
 */
using System;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class TagItem
    {
        public String Name { get; set; }
     
    }
}
