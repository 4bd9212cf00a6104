/*
 * Medical specialities numbered from 1, so a value of 0 matches none of them.
 */
namespace HealthyPlusCore.Enums.Table;

public enum MedicalSpecialityEnum
{
    GeneralPractice = 1,
    Dentistry = 2,
    Dermatology = 3,
    Pediatrics = 4
}
