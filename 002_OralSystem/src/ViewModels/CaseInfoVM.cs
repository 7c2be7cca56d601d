/*
 * Edits one case record. The constructor loads the doctor and nurse lists. SetMessage subscribes
 * to the template-selected message and copies the template's nine text fields onto
 * CurrentInfoModel, so picking a template fills the form.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;

namespace OralSystem.ViewModels
{
    internal class CaseInfoVM : BaseHasEmployeeVM
    {
        #region 属性
        private CaseInfoModel currentInfoModel;

        public CaseInfoModel CurrentInfoModel
        {
            get { return currentInfoModel; }
            set
            {
                currentInfoModel = value;
                this.RaisePropertyChanged("CurrentInfoModel");
            }
        }
        #endregion

        public CaseInfoVM()
        {
            // Assigned here because these list setters raise no change notification.
            DoctorList = EmployeeHelper.GetDoctorList(false, false);
            NurseList = EmployeeHelper.GetNurseList(false, false);
        }

        #region 基类(需重写的函数)
        public override void SetMessage()
        {
            // Keeps whatever the base class registers before adding this handler.
            base.SetMessage();

            #region 选中病例模板
            // Registered with this view model as recipient; a payload that is not a
            // CaseTemplateConfigModel is ignored.
            Messenger.Default.Register<object>(this, AppMessageHelper.CaseMessageTypes.TemplateSelected, (p) =>
            {
                CaseTemplateConfigModel model = p as CaseTemplateConfigModel;
                if (model != null)
                {
                    // CurrentInfoModel must already be assigned. Each field is overwritten, even
                    // with an empty template value, so earlier edits to these fields are lost.
                    this.CurrentInfoModel.Description = model.Description;
                    this.CurrentInfoModel.SicknessHistory_Now = model.SicknessHistory_Now;
                    this.CurrentInfoModel.SicknessHistory_Previous = model.SicknessHistory_Previous;
                    this.CurrentInfoModel.Examination = model.Examination;
                    this.CurrentInfoModel.AuxiliaryExamination = model.AuxiliaryExamination;
                    this.CurrentInfoModel.Diagnose = model.Diagnose;
                    this.CurrentInfoModel.TreatmentProtocols = model.TreatmentProtocols;
                    this.CurrentInfoModel.Treatment = model.Treatment;
                    this.CurrentInfoModel.DoctorAdvice = model.DoctorAdvice;
                }
            });

            #endregion
        }
        #endregion
    }
}
