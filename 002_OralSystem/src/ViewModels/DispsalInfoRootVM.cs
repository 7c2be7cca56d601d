/*
 * Builds one DisposalInfoVM per day from the patient's disposal records and keeps that list
 * current through messenger events. InitDisposalInfoVMList replaces the whole collection: it loads
 * all records, sorts them by date string in descending order and groups them by the first ten
 * characters. Each group's doctor and treat time come from its first record. The Save,
 * InsertCompleted, ChangePatient and SelectChangeed messages always end in that same full rebuild,
 * and a Delete message ends in it only when the database delete succeeds. AddListBoxCommand adds
 * an unsaved group for the current treatment's day, holding one blank record, unless a group for
 * that day already exists.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    public class DispsalInfoRootVM : CustomViewModelBase
    {
        private ObservableCollection<DisposalInfoVM> disposalInfoVMList = new ObservableCollection<DisposalInfoVM>();

        public ObservableCollection<DisposalInfoVM> DisposalInfoVMList
        {
            get { return disposalInfoVMList; }
            set { disposalInfoVMList = value; this.RaisePropertyChanged("DisposalInfoVMList"); }
        }

        public DispsalInfoRootVM()
        {
            InitDisposalInfoVMList();
            SetMessage();
        }

        private void InitDisposalInfoVMList()
        {
            try
            {
                // A new collection rather than Clear, so bound views switch to it through the
                // property change.
                DisposalInfoVMList = new ObservableCollection<DisposalInfoVM>();
                var list = DisposalRecordHelper.GetDataListFromDB();
                // Sorting on the full string puts newer days first, and GroupBy keeps the order of
                // first appearance, so groups run newest first. Two records whose strings share
                // their first ten characters, the date part, fall into one group. A string shorter
                // than ten characters throws here, and the catch logs it, leaving the groups built
                // so far.
                foreach (var item in list.OrderByDescending(d => d.DisposalDateTimeStr).GroupBy(p => p.DisposalDateTimeStr.Substring(0, 10)))
                {
                    // The constructor loads the doctor list and may set TreatTime from the current
                    // treatment; the lines below then overwrite TreatTime with the group's own
                    // value.
                    var tm_VM = new DisposalInfoVM();
                    tm_VM.DateTimeStr = item.Key;
                    tm_VM.SelectDoctor = item.First().Doctor;
                    tm_VM.TreatTime = item.First().TreatTime;
                    // The name comes from the current patient, not from the records, and stays
                    // empty when no patient is selected.
                    if (!PatientHelper.IsCurrentPatientNull())
                    {
                        tm_VM.PatientName = PatientHelper.CurrentPatient.BaseInfo.Name;
                    }
                    var detailList = new ObservableCollection<DisposalRecordModel>();
                    foreach (var info in item)
                    {
                        detailList.Add(info);
                    }
                    // Assigning through the setter computes the group total and hooks every row.
                    tm_VM.DisposalInfoList = detailList;
                    DisposalInfoVMList.Add(tm_VM);
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者的处置信息出错", ex);
            }
        }

        #region 消息处理

        public void SetMessage()
        {
            // Every saved row triggers a full reload from the database; the payload itself is not
            // used.
            Messenger.Default.Register<DisposalRecordModel>(this, AppMessageHelper.DisposalRecordMessageTypes.Save, (p) =>
            {
                try
                {
                    InitDisposalInfoVMList();
                }
                catch (Exception ex)
                {
                    LogHelper.CreateLog("向数据库更新收费数据", ex);
                }
            });

            Messenger.Default.Register<DisposalRecordModel>(this, AppMessageHelper.DisposalRecordMessageTypes.Delete, (p) =>
            {
                // This handler performs the delete itself and reloads only after it succeeds.
                if (p != null && DisposalRecordHelper.DeleteDataFromDB(p))
                {
                    InitDisposalInfoVMList();
                }
            });

            Messenger.Default.Register<DisposalRecordModel>(this, AppMessageHelper.DisposalRecordMessageTypes.InsertCompleted, (p) =>
            {
                try
                {
                    // The incoming record gets a freshly stored blank teeth-position entry before
                    // it is inserted or updated.
                    p.TeethPositionEncode = TeethPositionHelper.InsertDataToDB_Info(new TeethPositionModel());
                    var result = DisposalRecordHelper.InsertOrUpdate(p);
                    if (result)
                    {
                        InitDisposalInfoVMList();
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.CreateLog("处置记录插入完成后续操作出错", ex);
                }
            });

            Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient, (p) =>
            {
                InitDisposalInfoVMList();
            });
            Messenger.Default.Register<object>(this, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed, (p) =>
            {
                InitDisposalInfoVMList();
            });
        }

        #endregion 消息处理

        #region 命令

        private DelegateCommand addListBoxCommand = null;

        public ICommand AddListBoxCommand
        {
            get
            {
                if (addListBoxCommand == null)
                    addListBoxCommand = new DelegateCommand
                        (() =>
                        {
                            try
                            {
                                // Without a current treatment the user is prompted and nothing is
                                // added.
                                if (!PatientHelper.IsCurrentTreatInfoNull())
                                {
                                    // Converted to the date-only form used for DateTimeStr, so it
                                    // can be matched against the existing groups.
                                    var nowDateTimeStr = DateTimeHelper.ChangeDTStrToDateStr(PatientHelper.CurrentTreatInfo.TreatDateTime);
                                    foreach (var item in DisposalInfoVMList)
                                    {
                                        // A match by Contains ends the command silently, so this
                                        // command adds no second group for a day already shown.
                                        if (item.DateTimeStr.Contains(nowDateTimeStr))
                                        {
                                            return;
                                        }
                                    }
                                    // Authority is checked against the current treatment's doctor.
                                    var validateResult = AuthorityHelper.ValidateAllOrSpecified("新增所有医生的处置记录",
                                        "新增指定医生的处置记录",
                                        PatientHelper.CurrentTreatInfo.Doctor.ID.ToString());
                                    if (validateResult)
                                    {
                                        // The record keeps the treatment's full date-time string,
                                        // while the group shows only the converted date.
                                        var model = new DisposalRecordModel()
                                        {
                                            DisposalDateTimeStr = PatientHelper.CurrentTreatInfo.TreatDateTime,
                                        };
                                        model.Doctor = PatientHelper.CurrentTreatInfo.Doctor;
                                        model.TeethPositionEncode = TeethPositionHelper.InsertDataToDB_Info(new TeethPositionModel());
                                        // The initializer runs after the constructor, and
                                        // DisposalInfoList is assigned last through its setter, so
                                        // the single row is totalled and hooked. The record itself
                                        // is not stored here; only its teeth-position entry was.
                                        DisposalInfoVMList.Add(new DisposalInfoVM()
                                        {
                                            IsAdd = true,
                                            DateTimeStr = nowDateTimeStr,
                                            SelectDoctor = model.Doctor,
                                            PatientName = PatientHelper.CurrentTreatInfo.Patient.BaseInfo.Name,
                                            DisposalInfoList = new ObservableCollection<DisposalRecordModel>() { model }
                                        });
                                    }
                                }
                                else
                                {
                                    AppPromptHelper.PromptNullTreatmentInfo();
                                }
                            }
                            catch (Exception ex)
                            {
                                LogHelper.CreateLog("处置记录新增失败", ex);
                            }
                        });
                return addListBoxCommand;
            }
        }

        #endregion 命令
    }
}
