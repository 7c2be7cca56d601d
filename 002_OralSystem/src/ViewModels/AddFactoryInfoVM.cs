/*
 * Backs the dialog for adding an external processing order for the current patient: a header
 * FactoryInfoModel plus a list of detail rows. The constructor seeds four blank rows, picks the
 * default doctor and fills DoctorList according to the user's permissions. SaveCommandCallback
 * writes the header first and uses the key it returns to link every filled row. It then sends
 * FactoryMessageTypes.InsertCompleted so that lists such as FactoryRootVM reload.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 新增病人的外加工信息
    /// </summary>
    class AddFactoryInfoVM : BaseHasEmployeeVM
    {
        #region 属性

        /// <summary>
        /// 加工内容列表
        /// </summary>
        private ObservableCollection<FactoryDetailModel> detaillList
            = new ObservableCollection<FactoryDetailModel>();

        /// <summary>
        /// Rows bound to the input grid. A row counts as filled only when its Content is non-empty,
        /// and only filled rows are saved.
        /// </summary>
        public ObservableCollection<FactoryDetailModel> DetaillList
        {
            get 
            { 
                return detaillList; 
            }
            set 
            { 
                detaillList = value;
                RaisePropertyChanged("DetaillList");
            }
        }

        /// <summary>
        /// 工厂名称列表
        /// </summary>
        private ObservableCollection<string> factoryNameList 
            = new ObservableCollection<string>() { "工厂1", "工厂2" };

        public ObservableCollection<string> FactoryNameList
        {
            get
            {
                return factoryNameList;
            }
            set
            {
                factoryNameList = value;
            }
        }


        private ObservableCollection<string> processingStateList 
            = new ObservableCollection<string>() { "未完工", "已完工","已取件","试戴","返工","已戴走" };

        public ObservableCollection<string> ProcessingStateList
        {
            get
            {
                return processingStateList;
            }
            set
            {
                processingStateList = value;
            }
        }

        /// <summary>
        /// 当前的外加工信息
        /// </summary>
        private FactoryInfoModel currentInfoModel = new FactoryInfoModel() 
        {
            Doctor = EmployeeHelper.GetInitSelectedEmployee()
        };

        public FactoryInfoModel CurrentInfoModel
        {
            get { return currentInfoModel; }
            set 
            { 
                currentInfoModel = value;
                RaisePropertyChanged("CurrentInfoModel");
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// The four empty rows give the dialog four input lines. The doctor comes from the current
        /// treatment info when one is set; otherwise it comes from EmployeeHelper's initial
        /// selection. Either way it replaces the model built by the field initializer.
        /// </summary>
        public AddFactoryInfoVM()
        {
            //初始化加工内容
            DetaillList = new ObservableCollection<FactoryDetailModel>()
            {
                new FactoryDetailModel(),
                new FactoryDetailModel(),
                new FactoryDetailModel(),
                new FactoryDetailModel()
            };

            //初始化医生列表
            InitDoctorList();

            //设置当前医生为治疗信息中的医生
            if(!PatientHelper.IsCurrentTreatInfoNull())
            {
                CurrentInfoModel = new FactoryInfoModel() 
                {
                    Doctor = PatientHelper.CurrentTreatInfo.Doctor
                };
            }
            else
            {
                CurrentInfoModel = new FactoryInfoModel()
                {
                    Doctor = EmployeeHelper.GetInitSelectedEmployee()
                };
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// The first permission that matches decides the list: the all-doctors permission calls
        /// GetDoctorList(false, false), and the specified-doctor one calls GetDoctorList(false,
        /// true). With neither permission, DoctorList keeps whatever the base class holds. Both
        /// checks run without prompting the user.
        /// </summary>
        private void InitDoctorList()
        {
            if(AuthorityHelper.ValidateAuthorityNoPrompt("新增所有医生的外加工信息"))
            {
                DoctorList = EmployeeHelper.GetDoctorList(false, false);
            }
            else if(AuthorityHelper.ValidateAuthorityNoPrompt("新增指定医生的外加工信息"))
            {
                DoctorList = EmployeeHelper.GetDoctorList(false, true);
            }
        }

        protected override void SaveCommandCallback(System.Windows.FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);
            try
            {
                if (DetaillList.Count >= 0)
                {
                    // Example: contents "A", "", "B", "" set hasContent to true. If all four rows
                    // are empty, a prompt is shown and nothing is written.
                    bool hasContent = false;
                    foreach (FactoryDetailModel info in DetaillList)
                    {
                        if (!string.IsNullOrEmpty(info.Content))
                        {
                            hasContent = true;
                        }
                    }

                    if (hasContent)
                    {
                        // The header goes first because its returned encode is the key every
                        // detail row is stored under. An empty result stops the save before any
                        // row is written.
                        string factoryEncode = FactoryHelper.InsertDataToDB_Info(CurrentInfoModel);
                        if (string.IsNullOrEmpty(factoryEncode))
                        {
                            AppPromptHelper.PromptSaveFailed();
                            return;
                        }

                        bool saved = true;
                        foreach (FactoryDetailModel detailInfo in DetaillList)
                        {
                            if (!string.IsNullOrEmpty(detailInfo.Content))
                            {
                                detailInfo.FactoryEncode = factoryEncode;
                                // Because of &=, the loop keeps going after a failed row, so every
                                // filled row is tried, and saved ends false if any one of them
                                // failed.
                                saved &= FactoryHelper.InsertDataToDB_Detail(detailInfo);
                            }
                        }

                        // Sent before the outcome is checked, so listeners reload even when the
                        // order is then deleted again.
                        Messenger.Default.Send<object>(null, AppMessageHelper.FactoryMessageTypes.InsertCompleted);
                        if (saved)
                        {
                            AppPromptHelper.PromptSaveSuccessfully();
                            (obj as Window).Close();
                        }
                        else
                        {
                            // The order is taken back, so saving again does not file it twice.
                            FactoryHelper.DeleteDataFromDB_detail(factoryEncode);
                            FactoryHelper.DeleteDataFromDB_Info(factoryEncode);
                            AppPromptHelper.PromptSaveFailed();
                        }
                    }
                    else
                    {
                        AppPromptHelper.Prompt("请填写加工内容。");
                    }
                    

                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged: the user sees no prompt and the dialog stays open.
                LogHelper.CreateLog("保存处方信息出错", ex);
            }
        }

        
        #endregion

    }
}
