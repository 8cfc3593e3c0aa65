/*
 * Groups an AppointmentRegistrationDto, a list of doctors and an IsAnyBranch flag into one object
 * to hand along as a unit, with no logic of its own.
 */
using System.Collections.Generic;
using BELNEREN.Patient.Models.APIModels;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class MakeAppointmentCarryModel
    {
        public AppointmentRegistrationDto AppointmentRegistrationDto { get; set; }
        public List<DoctorDto> DoctorsInBranchAndSpec { get; set; }
        public bool IsAnyBranch { get; set; }
    }
}
