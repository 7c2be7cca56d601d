/*
 * Prepares a new revisit record for the revisit dialog. The base constructor runs first and loads
 * the unfiltered doctor and executor lists; InitData then narrows the executor list by permission.
 * A starting model is then filled from the current patient and, if one exists, the current
 * treatment. With no current patient, the base class's empty model remains.
 */
using OralSystem.Helpers;
using OralSystem.Models;

namespace OralSystem.ViewModels
{
    internal class AddVisitInfoVM : BaseRevisitInfoVM
    {
        public AddVisitInfoVM()
        {
            IsAdd = true;
            InitData();
            // IsEdit false marks a new record, whereas EditVisitInfoVM sets it true.
            IsEdit = false;
            if (!PatientHelper.IsCurrentPatientNull())
            {
                if (!PatientHelper.IsCurrentTreatInfoNull())
                {
                    // With a current treatment, its doctor becomes the dentist and its date-time,
                    // converted to a date string, becomes the revisit date.
                    CurrentInfoModel = new Revisit_Model()
                    {
                        revisit_executor = Helpers.EmployeeHelper.GetInitSelectedEmployee(),
                        revisit_dentist = PatientHelper.CurrentTreatInfo.Doctor,
                        revisit_patient = PatientHelper.CurrentPatient.BaseInfo.Name,
                        revisit_date_r = DateTimeHelper.ChangeDTStrToDateStr(PatientHelper.CurrentTreatInfo.TreatDateTime)
                    };
                }
                else
                {
                    // Without a treatment, the default selected employee is both executor and
                    // dentist, and no revisit date is set.
                    CurrentInfoModel = new Revisit_Model()
                    {
                        revisit_executor = Helpers.EmployeeHelper.GetInitSelectedEmployee(),
                        revisit_dentist = Helpers.EmployeeHelper.GetInitSelectedEmployee(),
                        revisit_patient = PatientHelper.CurrentPatient.BaseInfo.Name
                    };
                }
            }
        }

        private void InitData()
        {
            // Which executors appear depends on the revisit permissions. If the user has
            // neither, the unfiltered list from the base class stays.
            if (AuthorityHelper.ValidateAuthorityNoPrompt("新增所有人员的回访信息"))
            {
                RevisitExecutorList = Helpers.EmployeeHelper.GetRevisitExecutorList(false, false);
            }
            else if (AuthorityHelper.ValidateAuthorityNoPrompt("新增指定人员的回访信息"))
            {
                RevisitExecutorList = Helpers.EmployeeHelper.GetRevisitExecutorList(false, true);
            }
        }
    }
}
