/*
 * Holds two process-wide static lists, of patients and of employees, that any code may read or
 * replace; both start empty.
 */
using System.Collections.Generic;
using OralSystem.Models;

namespace OralSystem.Helpers
{
    public class GlobalDataHelper
    {
        public static List<PatientModel> PatientList = new List<PatientModel>();

        public static List<EmployeeModel> EmployeeList = new List<EmployeeModel>();
    }

}
