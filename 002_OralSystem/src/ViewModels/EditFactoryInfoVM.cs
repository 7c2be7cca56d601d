/*
 * Edits one factory record, a header in CurrentInfoModel plus its detail lines, through the save
 * and delete callbacks of the base class. Delete checks the user's authority against the record's
 * doctor, asks for confirmation, and removes the header and then the details. Save rewrites the
 * header and replaces every detail line. A full delete, or a save that reached the detail rewrite,
 * broadcasts a factory message; on success the window passed as the command parameter is closed.
 */
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.ViewModels
{
    internal class EditFactoryInfoVM : BaseHasEmployeeVM
    {
        private ObservableCollection<FactoryDetailModel> detaillList = new ObservableCollection<FactoryDetailModel>();

        public ObservableCollection<FactoryDetailModel> DetaillList
        {
            get { return detaillList; }
            set { detaillList = value; this.RaisePropertyChanged("DetaillList"); }
        }

        /// <summary>
        /// Fixed choices offered to the view; the setters of these lists raise no change
        /// notification.
        /// </summary>
        private ObservableCollection<string> factoryNameList = new ObservableCollection<string>
        {
            "工厂1",
            "工厂2",
        };

        public ObservableCollection<string> FactoryNameList
        {
            get { return factoryNameList; }
            set { factoryNameList = value; }
        }

        private ObservableCollection<string> processingStateList = new ObservableCollection<string>()
        {
            "未完工",
            "已完工",
            "已取件",
            "试戴",
            "返工",
            "已戴走",
        };

        public ObservableCollection<string> ProcessingStateList
        {
            get { return processingStateList; }
            set { processingStateList = value; }
        }

        /// <summary>
        /// A new record starts with the employee from GetInitSelectedEmployee as its doctor.
        /// </summary>
        private FactoryInfoModel currentInfoModel = new FactoryInfoModel()
        {
            Doctor = EmployeeHelper.GetInitSelectedEmployee()
        };

        public FactoryInfoModel CurrentInfoModel
        {
            get { return currentInfoModel; }
            set { currentInfoModel = value; this.RaisePropertyChanged("CurrentInfoModel"); }
        }

        public EditFactoryInfoVM()
        {
            DoctorList = EmployeeHelper.GetDoctorList(false, false);
        }

        protected override void DeleteCommandCallback(object obj)
        {
            // The base callback runs first, before any permission check or confirmation.
            base.DeleteCommandCallback(obj);
            if (CurrentInfoModel != null && CurrentInfoModel.Doctor != null)
            {
                bool validateResult = AuthorityHelper.ValidateAllOrSpecified("删除所有外加工信息",
                "删除指定医生的外加工信息",
                CurrentInfoModel.Doctor.ID.ToString());
                if (validateResult)
                {
                    // Declining the confirmation leaves both the header and the details untouched.
                    if (!AppPromptHelper.PromptWithReturn_delete())
                    {
                        return;
                    }
                    var result = FactoryHelper.DeleteDataFromDB_Info(CurrentInfoModel.FactoryEncode);
                    // The details go only with their header, so a failed header delete keeps them.
                    var result2 = result && FactoryHelper.DeleteDataFromDB_detail(CurrentInfoModel.FactoryEncode);
                    // Success needs both deletes; when the header goes but the details remain, the
                    // result is still reported as failure.
                    if (result)
                    {
                        if (result2)
                        {
                            Messenger.Default.Send<object>(null, AppMessageHelper.FactoryMessageTypes.DeleteCompleted);
                            AppPromptHelper.Prompt("删除成功");
                            (obj as Window).Close();
                            return;
                        }
                    }
                    AppPromptHelper.Prompt("删除失败");
                }
            }
        }

        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);
            try
            {
                if (DetaillList.Count >= 0)
                {
                    // The header result is kept, but a failure here does not stop the detail
                    // rewrite.
                    var result1 = FactoryHelper.UpdateDataToDB_Info(CurrentInfoModel);
                    // Details are replaced whole: every line for the encode is deleted and the
                    // non-empty ones are inserted again. If this delete fails, nothing more
                    // happens, with no message and no prompt.
                    var result = FactoryHelper.DeleteDataFromDB_detail(CurrentInfoModel.FactoryEncode);
                    if (result)
                    {
                        bool saved = result1;
                        foreach (var item in DetaillList)
                        {
                            // Lines with empty Content are dropped, so clearing a line's text
                            // removes it on save.
                            if (!string.IsNullOrEmpty(item.Content))
                            {
                                // Ties each line to the header's encode, which also covers lines
                                // added in the view without one.
                                item.FactoryEncode = CurrentInfoModel.FactoryEncode;
                                // Once the header update or any insert fails, saved stays false;
                                // for example, true, true, false ends as false.
                                saved &= FactoryHelper.InsertDataToDB_Detail(item);
                            }
                        }
                        // Sent even when saving partly failed, because the details have already
                        // been rewritten by then.
                        Messenger.Default.Send<object>(null, AppMessageHelper.FactoryMessageTypes.UpdateCompleted);
                        if (saved)
                        {
                            AppPromptHelper.PromptSaveSuccessfully();
                            (obj as Window).Close();
                        }
                        else
                        {
                            AppPromptHelper.PromptSaveFailed();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("保存信息出错", ex);
            }
        }
    }
}
