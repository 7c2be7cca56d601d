/*
 * View model for the new-patient dialog. The constructor picks the doctor choices by the user's
 * add-patient permission and creates an empty patient. That patient's case number is "ZB" followed
 * by the hospital number. SaveData, the override of the base class's save step, requires a name,
 * copies the selected doctor's name and ID onto the patient and inserts it.
 */
namespace OralSystem.ViewModels
{
    /// <summary>
    /// 新增患者的视图模型
    /// </summary>
    public class AddPatientVM : BasePatientVM
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddPatientVM()
        {
            InitDoctorList();
            InitDataSource();
        }
        /// <summary>
        /// 显示当前登录医生和其下属则可以新增患者信息
        /// </summary>
        private void InitDoctorList()
        {
            // With the all-patients permission the list comes from GetDoctorList(false, false),
            // and with only the specified-doctor permission from GetDoctorList(false, true); with
            // neither, DoctorList is not assigned here.
            if (Helpers.AuthorityHelper.ValidateAuthorityNoPrompt("新增所有患者信息"))
            {
                //用于显示登录的医生及其下属
                DoctorList = Helpers.EmployeeHelper.GetDoctorList(false, false);
            }
            else if (Helpers.AuthorityHelper.ValidateAuthorityNoPrompt("新增指定医生的患者信息"))
            {
                DoctorList = Helpers.EmployeeHelper.GetDoctorList(false, true);
            }
        }
        /// <summary>
        /// 保存数据实现方法
        /// </summary>
        protected override bool SaveData()
        {
            if (Patient != null && Patient.BaseInfo != null && Patient.CaseModel != null)
            {
                if (!string.IsNullOrEmpty(Patient.BaseInfo.Name))
                {
                    // Precondition: SelectedDoctor is non-null at this point, since its Name and
                    // ID are read without a check.
                    Patient.BaseInfo.MainDoctor = SelectedDoctor.Name;
                    Patient.BaseInfo.MainDoctorID = SelectedDoctor.ID;

                    return Helpers.PatientHelper.InsertPatientToDB(Patient);
                }
                else
                {
                    Helpers.AppPromptHelper.Prompt("请填写用户姓名！");
                    return false;
                }
            }
            // A patient lacking base info or a case model is not saved, and no prompt is shown.
            return false;
        }

        /// <summary>
        /// 取消窗口的回调方法
        /// </summary>
        protected override void CancelCommandCallBack()
        {
            return;
        }

        private void InitDataSource()
        {
            Patient = new Models.PatientModel()
            {
                CaseModel = new Models.CaseModel()
                {
                    CaseNumber = CreateCaseNumber()
                },
                BaseInfo = new Models.PatientBaseInfoModel()
                {
                }
            };
        }

        /// <summary>
        /// The result is the fixed prefix plus RequestHelper.HospitalNum, e.g. a hospital number
        /// "A01" gives "ZBA01".
        /// </summary>
        private string CreateCaseNumber()
        {
            var result = new System.Text.StringBuilder();
            result.Append("ZB");
            result.Append(RequestHelper.HospitalNum);
            return result.ToString();
        }
    }
}
