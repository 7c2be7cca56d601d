/*
 * Defines two observable models for the patient overview, both relying on MVVM Light's
 * ObservableObject for RaisePropertyChanged. PatientModel pairs a case record with a
 * PatientBaseInfoModel and a CanExcute flag. PatientBaseInfoModel holds the patient's personal and
 * membership data. Two of its setters derive other properties: PatientNum rebuilds PatientCode,
 * and Name rebuilds NameLogogram through ChangeWordEncodeHelper. Sex and NameLogogram raise
 * notifications only on a real change; the other properties raise on every assignment.
 */
using System;
using MVVM.Commands;
using OralSystem.Helpers;
using OralSystem.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using MVVM.ViewBaseHelper;
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    #region  所有病案

    /// <summary>
    /// 这里是病人总览中的树的病人节点
    /// </summary>
    public class PatientModel : ObservableObject
    {
        /// <summary>
        /// Backing field for CaseModel; it stays null until a caller assigns a case.
        /// </summary>
        private CaseModel caseModle;

        /// <summary>
        /// 病案，用于面板显示每一个病例
        /// </summary>
        public CaseModel CaseModel
        {
            get { return caseModle; }
            set
            {
                caseModle = value;
                RaisePropertyChanged("CaseModel");
            }
        }

        private PatientBaseInfoModel baseInfo;

        /// <summary>
        /// 病人基本信息
        /// </summary>
        public PatientBaseInfoModel BaseInfo
        {
            get { return baseInfo; }
            set
            {
                baseInfo = value;
                RaisePropertyChanged("BaseInfo");
            }
        }

        /// <summary>
        /// 做增删改操作，再频繁点击该系统相关时获取该模型，可
        /// 采用该属性判断，因为在【面板】或【治疗】双击条目时，
        /// 上下文组件发生变化，则该属性置反，重新获取该模型。
        /// </summary>
        private bool canExcute;

        /// <summary>
        /// CanExcute only stores and announces the flag; nothing in this class sets or reads it.
        /// </summary>
        public bool CanExcute
        {
            get { return canExcute; }
            set
            {
                canExcute = value;
                RaisePropertyChanged("CanExcute");
            }
        }
    }

    /// <summary>
    /// 所有病案基本信息的集合，也是模型类
    /// </summary>
    public class PatientBaseInfoModel : ObservableObject
    {
        private double patientNum;
        private string patientCode;
        private string name;
        /// <summary>
        /// Sex defaults to 男 for a new patient record.
        /// </summary>
        private string sex = "男";
        //默认情况为null
        private int? age = null;
        private string phone;
        private string mainDoctor;
        private double _mainDoctorID;
        private string vipLevel;
        private string vipNumber;
        private string source;
        private string _disposalType;
        //简便方式实现年龄绑定，年龄值为文本框绑定，日期选择进行单向传输
        private string bornTimeStr = string.Empty;
        private string address;
        /// <summary>
        /// BornTime and BornTimeStr are separate fields and no code in this class keeps them in
        /// step, so whoever sets one must set the other.
        /// </summary>
        private DateTime bornTime;
        /// <summary>
        /// Filled once, when the object is constructed, with the current local date in yyyy-MM-dd
        /// form. AddTime itself stays at default(DateTime) until set, and nothing links the two.
        /// </summary>
        private string addTimeStr = DateTime.Now.ToString("yyyy-MM-dd");
        private DateTime addTime;
        private string work;
        private string socialSecurityNum;

        #region 数据库表的属性

        /// <summary>
        /// 病人数量(病例)，相当于病号
        /// </summary>
        public double PatientNum
        {
            get { return patientNum; }
            set 
            { 
                // PatientCode is rebuilt on every assignment by appending the number to "ZB", so
                // PatientNum 15 gives ZB15. The PatientCode notification therefore fires before
                // the PatientNum one, and a fractional number appears in the code with its decimal
                // part.
                patientNum = value;
                PatientCode = "ZB" + patientNum;
                RaisePropertyChanged("PatientNum");
            }
        }

        /// <summary>
        /// 病人的编号("ZB"+PatientNum)
        /// </summary>
        public string PatientCode
        {
            // PatientCode can be set on its own, but the next PatientNum assignment replaces it.
            get { return patientCode; }
            set { 
                patientCode = value;
                RaisePropertyChanged("PatientCode");
            }
        }

        /// <summary>
        /// 病人姓名
        /// </summary>
        public string Name
        {
            get { return name; }

            set
            {
                // NameLogogram is refreshed from the new name before the Name notification, so
                // bindings on the initials already see the updated value.
                name = value;
                //设置姓名首拼
                SetNameLogogram();

                RaisePropertyChanged("Name");
            }
        }

        private string _nameLogogram;

        /// <summary>
        /// 病人名称首拼
        /// </summary>
        public string NameLogogram
        {
            get { return _nameLogogram; }
            set
            {
                // An unchanged value is ignored, so assigning the same name again raises no second
                // NameLogogram notification.
                if (_nameLogogram != value)
                {
                    _nameLogogram = value;
                    RaisePropertyChanged("NameLogogram");
                }
            }
        }

        /// <summary>
        /// 病人联系电话
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set
            {
                phone = value;
                RaisePropertyChanged("Phone");
            }
        }

        public string Sex
        {
            get { return sex; }
            set
            {
                // As with NameLogogram, only a different value is stored and announced.
                if (sex != value)
                {
                    sex = value;
                    RaisePropertyChanged("Sex");
                }
            }
        }

        /// <summary>
        /// Age is nullable and is not computed from BornTime anywhere in this class.
        /// </summary>
        public int? Age
        {
            get { return age; }
            set
            {
                age = value;
                RaisePropertyChanged("Age");
            }
        }

        //主治医生：重点
        public string MainDoctor
        {
            get { return mainDoctor; }
            set
            {
                mainDoctor = value;
                RaisePropertyChanged("MainDoctor");
            }
        }

        /// <summary>
        /// 主治医生ID
        /// </summary>
        public double MainDoctorID
        {
            // The ID is a double kept apart from the MainDoctor name string; setting one does not
            // update the other.
            get { return _mainDoctorID; }
            set
            {
                _mainDoctorID = value;
                RaisePropertyChanged("MainDoctorID");
            }
        }

        //会员级别
        public string VipLevel
        {
            get { return vipLevel; }
            set
            {
                vipLevel = value;
                RaisePropertyChanged("VipLevel");
            }
        }

        //会员卡号
        public string VipNumber
        {
            get { return vipNumber; }
            set
            {
                vipNumber = value;
                RaisePropertyChanged("VipNumber");
            }
        }

        //一些下拉菜单的选项比较具有时效性
        public string Source
        {
            get { return source; }
            set
            {
                source = value;
                RaisePropertyChanged("Source");
            }
        }

        public string DisposalType
        {
            get { return _disposalType; }
            set
            {
                _disposalType = value;
                RaisePropertyChanged("DisposalType");
            }
        }

        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                RaisePropertyChanged("Address");
            }
        }

        public string BornTimeStr
        {
            get { return bornTimeStr; }
            set
            {
                bornTimeStr = value;
                RaisePropertyChanged("BornTimeStr");
            }
        }

        public DateTime BornTime
        {
            get { return bornTime; }
            set
            {
                bornTime = value;
                RaisePropertyChanged("BornTime");
            }
        }

        public string AddTimeStr
        {
            get { return addTimeStr; }
            set
            {
                addTimeStr = value;
                RaisePropertyChanged("AddTimeStr");
            }
        }
        
        public DateTime AddTime
        {
            get { return addTime; }
            set
            {
                addTime = value;
                RaisePropertyChanged("AddTime");
            }
        }
        public string Work
        {
            get { return work; }
            set
            {
                work = value;
                RaisePropertyChanged("Work");
            }
        }

        //社会保障号
        public string SocialSecurityNum
        {
            get { return socialSecurityNum; }
            set
            {
                socialSecurityNum = value;
                RaisePropertyChanged("SocialSecurityNum");
            }
        }

        #endregion

        private void SetNameLogogram()
        {
            // Called only from the Name setter. Name is passed as it is, so a null or empty name
            // reaches GetFirstPY unchanged, and whatever GetFirstPY returns becomes NameLogogram.
            NameLogogram = ChangeWordEncodeHelper.GetFirstPY(Name);
        }
        
    }
    #endregion
}
