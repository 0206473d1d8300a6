/*
 * Holds the live readings of a laser head, the user-set limits they are checked against, and a set
 * of bindable alarm flags, and raises PropertyChanged on every write so views can bind to it.
 * Writing a temperature or pressure reading, Data_DownIns or the dew reading compares the value
 * with its prompt and limit settings and sets the matching warning and over flags. A temperature
 * write also recomputes each rise over Data_ColTmp, and the combined results are pushed to
 * FloatingWindow.GlobalInst as IsDataWarning and IsDataOver. Writing a temperature or pressure
 * limit re-runs the same comparison against the current reading, so either order of updates ends
 * with the same flags. The warning and over flags ignore writes until IsConfigInitialized is true
 * and log through LogHelper.Error whenever they flip. ResetWarningAndOverData clears them and
 * closes that gate again; the remaining members are plain notifying holders for device status,
 * alarm history, developer parameters and a record queue.
 */
using System;
using System.ComponentModel;
using EMParameter;
using LaserHeadMonitor.Properties;

namespace LaserHeadMonitor
{
    // 数据源
    class DataSource : INotifyPropertyChanged
    {
        #region 启动状态

        private StartType _startType;
        /// <summary>
        /// Plain notifying property: writing it only raises PropertyChanged and checks nothing
        /// against other members.
        /// </summary>
        public StartType StartType
        {
            get => _startType;
            set
            {
                _startType = value;
                OnPropertyChanged("StartType");
            }
        }
        #endregion

        #region 从仪器读取的数据

        private double _datauptemp;
        /// <summary>
        /// Each write runs a fixed chain: notify, check the prompt flag against Config_TempProm and
        /// the limit flag against Config_UpTmp, publish both aggregates, then recompute
        /// Data_UpTmpDiff, whose own setter checks the rise flags and publishes again.
        /// </summary>
        public double Data_UpTmp
        {
            get => _datauptemp;
            set
            {
                _datauptemp = value;
                OnPropertyChanged("Data_UpTmp");
                // Strict comparison, so a reading equal to the threshold does not warn: with
                // Config_TempProm at 60, a reading of 60 leaves the flag false and 60.1 sets it,
                // provided IsConfigInitialized is true.
                IsUpTmpWarning = _datauptemp > Config_TempProm;
                // The aggregate is pushed right after each flag, so the floating window reflects
                // this reading before the rise flags further down are updated.
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
                IsUpTmpOver = _datauptemp > Config_UpTmp;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
                // Subtracts whatever Data_ColTmp holds now; for example Up 45 and Col 30 give a
                // rise of 15.
                Data_UpTmpDiff = Data_UpTmp - Data_ColTmp;
            }
        }

        private double _datauptempDiff;
        /// <summary>
        /// Rise of Data_UpTmp over Data_ColTmp, written by the setters of both of those readings; a
        /// direct write is overwritten the next time either reading is written.
        /// </summary>
        public double Data_UpTmpDiff
        {
            get => _datauptempDiff;
            set
            {
                _datauptempDiff = value;
                OnPropertyChanged("Data_UpTmpDiff");
                // Example: a rise of 15 with Config_TRiseProm 10 and Config_TempRise 20 sets the
                // rise warning but not the rise over flag.
                IsUpTmpRiseWarning = _datauptempDiff > Config_TRiseProm;
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
                IsUpTmpRiseOver = _datauptempDiff > Config_TempRise;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _datacolTmp;
        /// <summary>
        /// Data_ColTmp has its own prompt and limit (Config_ColProm, Config_ColTmp) and no rise
        /// flags of its own, but every other temperature's rise is measured from it.
        /// </summary>
        public double Data_ColTmp
        {
            get => _datacolTmp;
            set
            {
                _datacolTmp = value;
                OnPropertyChanged("Data_ColTmp");
                // The other three temperatures share Config_TempProm as their prompt level; this
                // reading uses Config_ColProm instead.
                IsColTmpWarning = _datacolTmp > Config_ColProm;
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
                IsColTmpOver = _datacolTmp > Config_ColTmp;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
                // All three diffs are recomputed because each one subtracts this value, and each
                // diff setter publishes the aggregates again.
                Data_UpTmpDiff = Data_UpTmp - Data_ColTmp;
                Data_FcsTmpDiff = Data_FcsTmp - Data_ColTmp;
                Data_DownTmpDiff = Data_DownTmp - Data_ColTmp;
            }
        }

        private double _datafcsTmp;
        /// <summary>
        /// Same chain as Data_UpTmp, checked against Config_TempProm and Config_FcsTmp and, through
        /// Data_FcsTmpDiff, against the shared rise thresholds.
        /// </summary>
        public double Data_FcsTmp
        {
            get => _datafcsTmp;
            set
            {
                _datafcsTmp = value;
                OnPropertyChanged("Data_FcsTmp");
                IsFcsTmpWarning = _datafcsTmp > Config_TempProm;
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
                IsFcsTmpOver = _datafcsTmp > Config_FcsTmp;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
                Data_FcsTmpDiff = Data_FcsTmp - Data_ColTmp;
            }
        }

        private double _datafcsTmpDiff;
        /// <summary>
        /// Rise of Data_FcsTmp over Data_ColTmp, recomputed by the setters of both of those
        /// readings.
        /// </summary>
        public double Data_FcsTmpDiff
        {
            get => _datafcsTmpDiff;
            set
            {
                _datafcsTmpDiff = value;
                OnPropertyChanged("Data_FcsTmpDiff");
                IsFcsTmpRiseWarning = _datafcsTmpDiff > Config_TRiseProm;
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
                IsFcsTmpRiseOver = _datafcsTmpDiff > Config_TempRise;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _datadownTmp;
        /// <summary>
        /// Same chain as Data_UpTmp, with Config_DownTmp as its limit.
        /// </summary>
        public double Data_DownTmp
        {
            get => _datadownTmp;
            set
            {
                _datadownTmp = value;
                OnPropertyChanged("Data_DownTmp");
                IsDownTmpWarning = _datadownTmp > Config_TempProm;
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
                IsDownTmpOver = _datadownTmp > Config_DownTmp;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
                Data_DownTmpDiff = Data_DownTmp - Data_ColTmp;
            }
        }

        private double _datadownTmpDiff;
        /// <summary>
        /// Rise of Data_DownTmp over Data_ColTmp; like the other two rises it is compared with
        /// Config_TRiseProm and Config_TempRise.
        /// </summary>
        public double Data_DownTmpDiff
        {
            get => _datadownTmpDiff;
            set
            {
                _datadownTmpDiff = value;
                OnPropertyChanged("Data_DownTmpDiff");
                IsDownTmpRiseWarning = _datadownTmpDiff > Config_TRiseProm;
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
                IsDownTmpRiseOver = _datadownTmpDiff > Config_TempRise;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _datacavPre;
        /// <summary>
        /// The pressure readings have only a limit flag and no prompt level, so they affect
        /// IsDataOver but never IsDataWarning.
        /// </summary>
        public double Data_CavPre
        {
            get => _datacavPre;
            set
            {
                _datacavPre = value;
                OnPropertyChanged("Data_CavPre");
                IsCavPreOver = _datacavPre > Config_CavPre;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _datacutPre;
        /// <summary>
        /// Checked only against Config_CutPre, in the same way as Data_CavPre.
        /// </summary>
        public double Data_CutPre
        {
            get => _datacutPre;
            set
            {
                _datacutPre = value;
                OnPropertyChanged("Data_CutPre");
                IsCutPreOver = _datacutPre > Config_CutPre;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _dewTemp;
        /// <summary>
        /// Writing the dew reading derives Data_DewTempOutput and then re-evaluates IsDewTmpOver
        /// from it.
        /// </summary>
        public double Data_DewTemp
        {
            get => _dewTemp;
            set
            {
                _dewTemp = value;
                OnPropertyChanged("Data_DewTemp");
                // DewTempLimit is added as a margin: a dew reading of 12 with a limit of 3 gives a
                // threshold of 15.
                Data_DewTempOutput = _dewTemp + DewTempLimit;
                // Trips when any of Up, Down or Fcs is below the threshold and the alarm is not
                // forbidden; Data_ColTmp takes no part. Continuing the example, Fcs 14 < 15 sets
                // the flag. The flag is re-evaluated only here and in DewTempLimit, so new
                // temperatures or a change to ForbiddenDewTempDiffAlarm only count at the next
                // write of either.
                IsDewTmpOver = (Data_UpTmp < Data_DewTempOutput || Data_DownTmp < Data_DewTempOutput
                               || Data_FcsTmp < Data_DewTempOutput) && !ForbiddenDewTempDiffAlarm;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _dewTempOutput;
        /// <summary>
        /// Derived threshold written by the Data_DewTemp and DewTempLimit setters; writing it
        /// directly only notifies and does not re-evaluate IsDewTmpOver.
        /// </summary>
        public double Data_DewTempOutput
        {
            get => _dewTempOutput;
            set
            {
                _dewTempOutput = value;
                OnPropertyChanged("Data_DewTempOutput");
            }
        }

        private double _datagraX;
        /// <summary>
        /// Data_GraX, Data_GraY and Data_GraZ are plain notifying values with no threshold checks.
        /// </summary>
        public double Data_GraX
        {
            get => _datagraX;
            set
            {
                _datagraX = value;
                OnPropertyChanged("Data_GraX");
            }
        }

        private double _datagraY;
        public double Data_GraY
        {
            get => _datagraY;
            set
            {
                _datagraY = value;
                OnPropertyChanged("Data_GraY");
            }
        }

        private double _datagraZ;
        public double Data_GraZ
        {
            get => _datagraZ;
            set
            {
                _datagraZ = value;
                OnPropertyChanged("Data_GraZ");
            }
        }

        private double _datafocalPos;
        /// <summary>
        /// Data_FocalPos, Data_FollowPos and Data_FocusShiftValue only store and notify; nothing in
        /// this class compares them with a limit.
        /// </summary>
        public double Data_FocalPos
        {
            get => _datafocalPos;
            set
            {
                _datafocalPos = value;
                OnPropertyChanged("Data_FocalPos");
            }
        }

        private double _datafollowPos;
        public double Data_FollowPos
        {
            get => _datafollowPos;
            set
            {
                _datafollowPos = value;
                OnPropertyChanged("Data_FollowPos");
            }
        }
        private double _dataFocusShiftValue;
        public double Data_FocusShiftValue
        {
            get => _dataFocusShiftValue;
            set
            {
                _dataFocusShiftValue = value;
                OnPropertyChanged("Data_FocusShiftValue");
            }
        }

        private int _datadownIns;
        /// <summary>
        /// Integer status reading whose zero value is the alarm condition.
        /// </summary>
        public int Data_DownIns
        {
            get => _datadownIns;
            set
            {
                _datadownIns = value;
                OnPropertyChanged("Data_DownIns");
                // Only exactly 0 raises IsDownInsOver; any other value, negatives included, clears
                // it.
                IsDownInsOver = Data_DownIns == 0;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private int _datasldins;
        /// <summary>
        /// Stored and notified only; unlike Data_DownIns it sets no flag.
        /// </summary>
        public int Data_Sldins
        {
            get => _datasldins;
            set
            {
                _datasldins = value;
                OnPropertyChanged("Data_Sldins");
            }
        }

        /// <summary>
        /// Public field without change notification, so bound views do not refresh when it changes;
        /// no member of this class reads it.
        /// </summary>
        public double FrameMonitorData;
        /// <summary>
        /// Starts at 5 and is not used by any member of this class.
        /// </summary>
        public double FrameMonitorMax = 5;

        #endregion

        #region 从界面获取的数据

        private double _configuptemp;
        /// <summary>
        /// Limit for Data_UpTmp. Writing it re-checks the current reading at once, so a new limit
        /// applies without waiting for the next sample; the prompt flag is left alone because it
        /// depends on Config_TempProm.
        /// </summary>
        public double Config_UpTmp
        {
            get => _configuptemp;
            set
            {
                _configuptemp = value;
                OnPropertyChanged("Config_UpTmp");
                IsUpTmpOver = Data_UpTmp > _configuptemp;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _configfcsTmp;
        /// <summary>
        /// Limit for Data_FcsTmp, re-checked against the current reading as soon as it is written.
        /// </summary>
        public double Config_FcsTmp
        {
            get => _configfcsTmp;
            set
            {
                _configfcsTmp = value;
                OnPropertyChanged("Config_FcsTmp");
                IsFcsTmpOver = Data_FcsTmp > _configfcsTmp;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _configdownTmp;
        /// <summary>
        /// Limit for Data_DownTmp, re-checked against the current reading as soon as it is written.
        /// </summary>
        public double Config_DownTmp
        {
            get => _configdownTmp;
            set
            {
                _configdownTmp = value;
                OnPropertyChanged("Config_DownTmp");
                IsDownTmpOver = Data_DownTmp > _configdownTmp;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _configcolTmp;
        /// <summary>
        /// Limit for Data_ColTmp, re-checked against the current reading as soon as it is written.
        /// </summary>
        public double Config_ColTmp
        {
            get => _configcolTmp;
            set
            {
                _configcolTmp = value;
                OnPropertyChanged("Config_ColTmp");
                IsColTmpOver = Data_ColTmp > _configcolTmp;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _configcolProm;
        /// <summary>
        /// Prompt level for Data_ColTmp only; writing it re-evaluates IsColTmpWarning and publishes
        /// IsDataWarning.
        /// </summary>
        public double Config_ColProm
        {
            get => _configcolProm;
            set
            {
                _configcolProm = value;
                OnPropertyChanged("Config_ColProm");
                IsColTmpWarning = Data_ColTmp > _configcolProm;
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
            }
        }

        private double _configtempRise;
        /// <summary>
        /// One rise limit shared by all three diffs; writing it re-evaluates the three rise-over
        /// flags and then publishes IsDataOver once.
        /// </summary>
        public double Config_TempRise
        {
            get => _configtempRise;
            set
            {
                _configtempRise = value;
                OnPropertyChanged("Config_TempRise");
                IsUpTmpRiseOver = Data_UpTmpDiff > _configtempRise;
                IsFcsTmpRiseOver = Data_FcsTmpDiff > _configtempRise;
                IsDownTmpRiseOver = Data_DownTmpDiff > _configtempRise;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _configtRiseProm;
        /// <summary>
        /// Shared rise prompt level, the warning-side counterpart of Config_TempRise.
        /// </summary>
        public double Config_TRiseProm
        {
            get => _configtRiseProm;
            set
            {
                _configtRiseProm = value;
                OnPropertyChanged("Config_TRiseProm");
                IsUpTmpRiseWarning = Data_UpTmpDiff > _configtRiseProm;
                IsFcsTmpRiseWarning = Data_FcsTmpDiff > _configtRiseProm;
                IsDownTmpRiseWarning = Data_DownTmpDiff > _configtRiseProm;
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
            }
        }

        private double _configtempProm;
        /// <summary>
        /// Shared prompt level for Up, Fcs and Down; Data_ColTmp has its own level in
        /// Config_ColProm and is not re-checked here.
        /// </summary>
        public double Config_TempProm
        {
            get => _configtempProm;
            set
            {
                _configtempProm = value;
                OnPropertyChanged("Config_TempProm");
                IsUpTmpWarning = Data_UpTmp > _configtempProm;
                IsFcsTmpWarning = Data_FcsTmp > _configtempProm;
                IsDownTmpWarning = Data_DownTmp > _configtempProm;
                FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
            }
        }

        private double _configtemp;
        /// <summary>
        /// Copies one limit into Config_UpTmp, Config_FcsTmp and Config_DownTmp, each of which
        /// notifies, re-checks its reading and publishes IsDataOver. Config_ColTmp is not set. A
        /// later write to one of the three makes it differ from this value, which is not updated to
        /// match.
        /// </summary>
        public double Config_Tmp
        {
            get => _configtemp;
            set
            {
                _configtemp = value;
                OnPropertyChanged("Config_Tmp");
                Config_UpTmp = _configtemp;
                Config_FcsTmp = _configtemp;
                Config_DownTmp = _configtemp;
            }
        }

        private bool _isConfigInitialized;
        /// <summary>
        /// Gate for every warning and over flag setter: while false those setters drop all writes,
        /// so the flags keep their last values and nothing is logged. Setting it true re-runs no
        /// check; the flags catch up on the next reading or limit write.
        /// </summary>
        public bool IsConfigInitialized
        {
            get => _isConfigInitialized;
            set
            {
                _isConfigInitialized = value;
                OnPropertyChanged("IsConfigInitialized");
            }
        }

        private bool _isConfigSetting;
        /// <summary>
        /// Plain notifying flag; nothing in this class reads it.
        /// </summary>
        public bool IsConfigSetting
        {
            get => _isConfigSetting;
            set
            {
                _isConfigSetting = value;
                OnPropertyChanged("IsConfigSetting");
            }
        }

        private double _configoffset;
        /// <summary>
        /// Stored and notified only; no reading in this class is adjusted by it.
        /// </summary>
        public double Config_Offset
        {
            get => _configoffset;
            set
            {
                _configoffset = value;
                OnPropertyChanged("Config_Offset");
            }
        }

        private double _configcavPre;
        /// <summary>
        /// Limit for Data_CavPre, re-checked against the current reading as soon as it is written.
        /// </summary>
        public double Config_CavPre
        {
            get => _configcavPre;
            set
            {
                _configcavPre = value;
                OnPropertyChanged("Config_CavPre");
                IsCavPreOver = Data_CavPre > _configcavPre;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private double _configcutPre;
        /// <summary>
        /// Limit for Data_CutPre, re-checked against the current reading as soon as it is written.
        /// </summary>
        public double Config_CutPre
        {
            get => _configcutPre;
            set
            {
                _configcutPre = value;
                OnPropertyChanged("Config_CutPre");
                IsCutPreOver = Data_CutPre > _configcutPre;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        // WIFI状态
        private string _configwifiState = null;
        /// <summary>
        /// Starts as null, so bindings and readers must cope with null until the first write.
        /// </summary>
        public string Config_WifiState
        {
            get => _configwifiState;
            set
            {
                _configwifiState = value;
                OnPropertyChanged("Config_WifiState");
            }
        }

        // wifi id
        private string _configwifiId;
        /// <summary>
        /// Plain notifying string, null until written.
        /// </summary>
        public string Config_WifiId
        {
            get => _configwifiId;
            set
            {
                _configwifiId = value;
                OnPropertyChanged("Config_WifiId");
            }
        }

        // wifi 密码
        private string _configwifiPassw = null;
        /// <summary>
        /// Starts as null and is stored and notified like the other strings.
        /// </summary>
        public string Config_WifiPassword
        {
            get => _configwifiPassw;
            set
            {
                _configwifiPassw = value;
                OnPropertyChanged("Config_WifiPassword");
            }
        }

        // 镜头序列码
        private string _configserial;
        /// <summary>
        /// Plain notifying string, null until written.
        /// </summary>
        public string Config_Serial
        {
            get => _configserial;
            set
            {
                _configserial = value;
                OnPropertyChanged("Config_Serial");
            }
        }

        private bool _isUpTmpWarning;
        /// <summary>
        /// Pattern shared by every warning and over flag below: a write only counts when it changes
        /// the value and IsConfigInitialized is true. Then the setter stores the value, notifies
        /// and logs either the raised message or the recovery message.
        /// </summary>
        public bool IsUpTmpWarning
        {
            get => _isUpTmpWarning;
            set
            {
                // The change check makes logging edge-triggered, so a run of readings above the
                // prompt logs once rather than once per sample.
                if (_isUpTmpWarning != value && IsConfigInitialized)
                {
                    _isUpTmpWarning = value;
                    OnPropertyChanged("IsUpTmpWarning");
                    if (value)
                    {
                        // If the resource lookup returns null, the ?? "" fallback passes an empty
                        // message to LogHelper.Error instead.
                        LogHelper.Error(Resources.上保护镜温度提示 ?? "");
                    }
                    else
                    {
                        // Recovery is also logged through LogHelper.Error, the same call used for
                        // the raised state.
                        LogHelper.Error(Resources.上保护镜温度恢复正常 ?? "");
                    }
                }
            }
        }

        private bool _isFcsTmpWarning;
        /// <summary>
        /// Warning flag for Data_FcsTmp against Config_TempProm, using the same gated, edge-logged
        /// pattern.
        /// </summary>
        public bool IsFcsTmpWarning
        {
            get => _isFcsTmpWarning;
            set
            {
                if (_isFcsTmpWarning != value && IsConfigInitialized)
                {
                    _isFcsTmpWarning = value;
                    OnPropertyChanged("IsFcsTmpWarning");
                    if (value)
                    {
                        LogHelper.Error(Resources.聚焦镜温度提示 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.聚焦镜温度恢复正常 ?? "");
                    }
                }
            }
        }

        private bool _isDownTmpWarning;
        /// <summary>
        /// Warning flag for Data_DownTmp against Config_TempProm.
        /// </summary>
        public bool IsDownTmpWarning
        {
            get => _isDownTmpWarning;
            set
            {
                if (_isDownTmpWarning != value && IsConfigInitialized)
                {
                    _isDownTmpWarning = value;
                    OnPropertyChanged("IsDownTmpWarning");
                    if (value)
                    {
                        LogHelper.Error(Resources.下保护镜温度提示 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.下保护镜温度恢复正常 ?? "");
                    }
                }
            }
        }

        private bool _isColTmpWarning;
        /// <summary>
        /// Warning flag for Data_ColTmp against Config_ColProm.
        /// </summary>
        public bool IsColTmpWarning
        {
            get => _isColTmpWarning;
            set
            {
                if (_isColTmpWarning != value && IsConfigInitialized)
                {
                    _isColTmpWarning = value;
                    OnPropertyChanged("IsColTmpWarning");
                    if (value)
                    {
                        LogHelper.Error(Resources.腔体温度提示 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.腔体温度恢复正常 ?? "");
                    }
                }
            }
        }

        private bool _isUpTmpRiseWarning;
        /// <summary>
        /// Warning flag for Data_UpTmpDiff against Config_TRiseProm.
        /// </summary>
        public bool IsUpTmpRiseWarning
        {
            get => _isUpTmpRiseWarning;
            set
            {
                if (_isUpTmpRiseWarning != value && IsConfigInitialized)
                {
                    _isUpTmpRiseWarning = value;
                    OnPropertyChanged("IsUpTmpRiseWarning");
                    if (value)
                    {
                        LogHelper.Error(Resources.上保护镜温升提示 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.上保护镜温升恢复正常 ?? "");
                    }
                }
            }
        }

        private bool _isFcsTmpRiseWarning;
        /// <summary>
        /// Warning flag for Data_FcsTmpDiff against Config_TRiseProm.
        /// </summary>
        public bool IsFcsTmpRiseWarning
        {
            get => _isFcsTmpRiseWarning;
            set
            {
                if (_isFcsTmpRiseWarning != value && IsConfigInitialized)
                {
                    _isFcsTmpRiseWarning = value;
                    OnPropertyChanged("IsFcsTmpRiseWarning");
                    if (value)
                    {
                        LogHelper.Error(Resources.聚焦镜温升提示 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.聚焦镜温升恢复正常 ?? "");
                    }
                }
            }
        }

        private bool _isDownTmpRiseWarning;
        /// <summary>
        /// Warning flag for Data_DownTmpDiff against Config_TRiseProm.
        /// </summary>
        public bool IsDownTmpRiseWarning
        {
            get => _isDownTmpRiseWarning;
            set
            {
                if (_isDownTmpRiseWarning != value && IsConfigInitialized)
                {
                    _isDownTmpRiseWarning = value;
                    OnPropertyChanged("IsDownTmpRiseWarning");
                    if (value)
                    {
                        LogHelper.Error(Resources.下保护镜温升提示 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.下保护镜温升恢复正常 ?? "");
                    }
                }
            }
        }

        //重置所有数据
        private void ResetWarningData()
        {
            // Clears the seven warning flags through their setters, so each one that was set
            // notifies and logs its recovery message; if IsConfigInitialized is already false,
            // every one of these writes is dropped.
            IsUpTmpWarning = false;
            IsUpTmpRiseWarning = false;
            IsFcsTmpWarning = false;
            IsFcsTmpRiseWarning = false;
            IsDownTmpWarning = false;
            IsDownTmpRiseWarning = false;
            IsColTmpWarning = false;
            // Published once after all seven writes; it is false only if every clear went through.
            FloatingWindow.GlobalInst.IsDataWarning = isDataWarning;
        }

        /// <summary>
        /// OR of the seven warning flags; the over flags and the Dynamic flags are not part of it.
        /// It is recomputed on every read, but the floating window only sees it when a setter
        /// pushes it.
        /// </summary>
        private bool isDataWarning =>       //判断是否又数据报警
            IsUpTmpWarning || IsUpTmpRiseWarning || IsFcsTmpWarning || IsFcsTmpRiseWarning || IsDownTmpWarning || IsDownTmpRiseWarning || 
            IsColTmpWarning;

        private bool _isUpTmpOver;
        /// <summary>
        /// Limit flag for Data_UpTmp against Config_UpTmp, using the same gated, edge-logged
        /// pattern as the warning flags with its own exceeded and exited messages.
        /// </summary>
        public bool IsUpTmpOver
        {
            get => _isUpTmpOver;
            set
            {
                if (_isUpTmpOver != value && IsConfigInitialized)
                {
                    _isUpTmpOver = value;
                    OnPropertyChanged("IsUpTmpOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.上保护镜温度超限 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.上保护镜温度报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isUpTmpRiseOver;
        /// <summary>
        /// Limit flag for Data_UpTmpDiff against Config_TempRise.
        /// </summary>
        public bool IsUpTmpRiseOver
        {
            get => _isUpTmpRiseOver;
            set
            {
                if (_isUpTmpRiseOver != value && IsConfigInitialized)
                {
                    _isUpTmpRiseOver = value;
                    OnPropertyChanged("IsUpTmpRiseOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.上保护镜温升超限 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.上保护镜温升报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isFcsTmpOver;
        /// <summary>
        /// Limit flag for Data_FcsTmp against Config_FcsTmp.
        /// </summary>
        public bool IsFcsTmpOver
        {
            get => _isFcsTmpOver;
            set
            {
                if (_isFcsTmpOver != value && IsConfigInitialized)
                {
                    _isFcsTmpOver = value;
                    OnPropertyChanged("IsFcsTmpOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.聚焦镜温度超限 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.聚焦镜温度报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isFcsTmpRiseOver;
        /// <summary>
        /// Limit flag for Data_FcsTmpDiff against Config_TempRise.
        /// </summary>
        public bool IsFcsTmpRiseOver
        {
            get => _isFcsTmpRiseOver;
            set
            {
                if (_isFcsTmpRiseOver != value && IsConfigInitialized)
                {
                    _isFcsTmpRiseOver = value;
                    OnPropertyChanged("IsFcsTmpRiseOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.聚焦镜温升超限 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.聚焦镜温升报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isDownTmpOver;
        /// <summary>
        /// Limit flag for Data_DownTmp against Config_DownTmp.
        /// </summary>
        public bool IsDownTmpOver
        {
            get => _isDownTmpOver;
            set
            {
                if (_isDownTmpOver != value && IsConfigInitialized)
                {
                    _isDownTmpOver = value;
                    OnPropertyChanged("IsDownTmpOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.下保护镜温度超限 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.下保护镜温度报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isDownTmpRiseOver;
        /// <summary>
        /// Limit flag for Data_DownTmpDiff against Config_TempRise.
        /// </summary>
        public bool IsDownTmpRiseOver
        {
            get => _isDownTmpRiseOver;
            set
            {
                if (_isDownTmpRiseOver != value && IsConfigInitialized)
                {
                    _isDownTmpRiseOver = value;
                    OnPropertyChanged("IsDownTmpRiseOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.下保护镜温升超限 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.下保护镜温升报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isColTmpOver;
        /// <summary>
        /// Limit flag for Data_ColTmp against Config_ColTmp.
        /// </summary>
        public bool IsColTmpOver
        {
            get => _isColTmpOver;
            set
            {
                if (_isColTmpOver != value && IsConfigInitialized)
                {
                    _isColTmpOver = value;
                    OnPropertyChanged("IsColTmpOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.腔体温度超限 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.腔体温度报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isCavPreOver;
        /// <summary>
        /// Limit flag for Data_CavPre against Config_CavPre.
        /// </summary>
        public bool IsCavPreOver
        {
            get => _isCavPreOver;
            set
            {
                if (_isCavPreOver != value && IsConfigInitialized)
                {
                    _isCavPreOver = value;
                    OnPropertyChanged("IsCavPreOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.腔体压力超限 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.腔体压力报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isCutPreOver;
        /// <summary>
        /// Limit flag for Data_CutPre against Config_CutPre.
        /// </summary>
        public bool IsCutPreOver
        {
            get => _isCutPreOver;
            set
            {
                if (_isCutPreOver != value && IsConfigInitialized)
                {
                    _isCutPreOver = value;
                    OnPropertyChanged("IsCutPreOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.切割压力超限 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.切割压力报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isDewTmpOver;
        /// <summary>
        /// Set by the Data_DewTemp and DewTempLimit setters from the dew comparison; when
        /// ForbiddenDewTempDiffAlarm is true the computed value is always false.
        /// </summary>
        public bool IsDewTmpOver
        {
            get => _isDewTmpOver;
            set
            {
                if (_isDewTmpOver != value && IsConfigInitialized)
                {
                    _isDewTmpOver = value;
                    OnPropertyChanged("IsDewTmpOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.露点温差报警 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.露点温差报警退出 ?? "");
                    }
                }
            }
        }

        private bool _isDownInsOver;
        /// <summary>
        /// Raised when Data_DownIns is 0; the message for false is logged once the value becomes
        /// nonzero.
        /// </summary>
        public bool IsDownInsOver
        {
            get => _isDownInsOver;
            set
            {
                if (_isDownInsOver != value && IsConfigInitialized)
                {
                    _isDownInsOver = value;
                    OnPropertyChanged("IsDownInsOver");
                    if (value)
                    {
                        LogHelper.Error(Resources.下保护镜未到位 ?? "");
                    }
                    else
                    {
                        LogHelper.Error(Resources.下保护镜到位 ?? "");
                    }
                }
            }
        }

        // 重置所有超限
        private void ResetOverData()
        {
            // Clears all eleven over flags through their setters, so each flag that was set
            // notifies and logs its exit message; like ResetWarningData, it only takes effect
            // while IsConfigInitialized is true.
            IsUpTmpOver = false;
            IsUpTmpRiseOver = false;
            IsFcsTmpOver = false;
            IsFcsTmpRiseOver = false;
            IsDownTmpOver = false;
            IsDownTmpRiseOver = false;
            IsColTmpOver = false;
            IsCavPreOver = false;
            IsCutPreOver = false;
            IsDownInsOver = false;
            IsDewTmpOver = false;
            // A single publish after all the clears.
            FloatingWindow.GlobalInst.IsDataOver = isDataOver;
        }

        /// <summary>
        /// OR of the eleven over flags, including the pressure, Data_DownIns and dew flags, which
        /// have no warning counterpart.
        /// </summary>
        private bool isDataOver =>       //判断是否又数据超限
            IsUpTmpOver || IsUpTmpRiseOver || IsFcsTmpOver || IsFcsTmpRiseOver || IsDownTmpOver || IsDownTmpRiseOver ||
            IsColTmpOver || IsCutPreOver || IsCavPreOver || IsDownInsOver || IsDewTmpOver;

        #endregion

        #region 设备状态

        private int alm;
        /// <summary>
        /// ALM, IO, Type, AI, MV and WV are plain notifying device-status values that this class
        /// does not check.
        /// </summary>
        public int ALM
        {
            get => alm;
            set
            {
                alm = value;
                OnPropertyChanged("ALM");
            }
        }

        private int io;
        public int IO
        {
            get => io;
            set
            {
                io = value;
                OnPropertyChanged("IO");
            }
        }

        private int type;
        public int Type
        {
            get => type;
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        private double ai;
        public double AI
        {
            get => ai;
            set
            {
                ai = value;
                OnPropertyChanged("AI");
            }
        }

        private int mv;
        public int MV
        {
            get => mv;
            set
            {
                mv = value;
                OnPropertyChanged("MV");
            }
        }

        private int wv;
        public int WV
        {
            get => wv;
            set
            {
                wv = value;
                OnPropertyChanged("WV");
            }
        }

        // 水流量,不用修改mm
        private int ev;
        public int EV
        {
            get => ev;
            set
            {
                ev = value;
                OnPropertyChanged("EV");
            }
        }

        // 引光指示
        private uint d1;
        /// <summary>
        /// D1 to D5 are unsigned status values that are only stored and notified; no flag or
        /// aggregate in this class reads them.
        /// </summary>
        public uint D1
        {
            get => d1;
            set
            {
                d1 = value;
                OnPropertyChanged("D1");
            }
        }

        // 杂光指示;
        private uint d2;
        public uint D2
        {
            get => d2;
            set
            {
                d2 = value;
                OnPropertyChanged("D2");
            }
        }

        // 气路指示;
        private uint d3;
        public uint D3
        {
            get => d3;
            set
            {
                d3 = value;
                OnPropertyChanged("D3");
            }
        }

        // 气压指示;
        private uint d4;
        public uint D4
        {
            get => d4;
            set
            {
                d4 = value;
                OnPropertyChanged("D4");
            }
        }

        // 水路指示;
        private uint d5;    // 这个值为1时,说明水路有问题
        public uint D5
        {
            get => d5;
            set
            {
                d5 = value;
                OnPropertyChanged("D5");
            }
        }

        #endregion

        private int _alarmCountUpTmp;
        /// <summary>
        /// The alarm counters are plain notifying values; nothing in this class increments or
        /// resets them, so they change only when written from outside.
        /// </summary>
        public int AlarmCount_UpTmp
        {
            get => _alarmCountUpTmp;
            set
            {
                _alarmCountUpTmp = value;
                OnPropertyChanged("AlarmCount_UpTmp");
            }
        }

        private int _alarmCountDownTmp;
        public int AlarmCount_DownTmp
        {
            get => _alarmCountDownTmp;
            set
            {
                _alarmCountDownTmp = value;
                OnPropertyChanged("AlarmCount_DownTmp");
            }
        }

        private int _alarmCountFcsTmp;
        public int AlarmCount_FcsTmp
        {
            get => _alarmCountFcsTmp;
            set
            {
                _alarmCountFcsTmp = value;
                OnPropertyChanged("AlarmCount_FcsTmp");
            }
        }

        private int _alarmCountHistorical;
        /// <summary>
        /// Stands beside the twenty Data_HistoricalAlarm slots below, but the class does not link
        /// the count to those slots.
        /// </summary>
        public int AlarmCount_Historical
        {
            get => _alarmCountHistorical;
            set
            {
                _alarmCountHistorical = value;
                OnPropertyChanged("AlarmCount_Historical");
            }
        }

        private int _dataHistoricalAlarm0;
        /// <summary>
        /// Data_HistoricalAlarm0 to Data_HistoricalAlarm19 are twenty separate notifying integers
        /// with no indexer or array behind them, so code that fills them must name each property.
        /// </summary>
        public int Data_HistoricalAlarm0
        {
            get => _dataHistoricalAlarm0;
            set
            {
                _dataHistoricalAlarm0 = value;
                OnPropertyChanged("Data_HistoricalAlarm0");
            }
        }

        private int _dataHistoricalAlarm1;
        public int Data_HistoricalAlarm1
        {
            get => _dataHistoricalAlarm1;
            set
            {
                _dataHistoricalAlarm1 = value;
                OnPropertyChanged("Data_HistoricalAlarm1");
            }
        }

        private int _dataHistoricalAlarm2;
        public int Data_HistoricalAlarm2
        {
            get => _dataHistoricalAlarm2;
            set
            {
                _dataHistoricalAlarm2 = value;
                OnPropertyChanged("Data_HistoricalAlarm2");
            }
        }

        private int _dataHistoricalAlarm3;
        public int Data_HistoricalAlarm3
        {
            get => _dataHistoricalAlarm3;
            set
            {
                _dataHistoricalAlarm3 = value;
                OnPropertyChanged("Data_HistoricalAlarm3");
            }
        }

        private int _dataHistoricalAlarm4;
        public int Data_HistoricalAlarm4
        {
            get => _dataHistoricalAlarm4;
            set
            {
                _dataHistoricalAlarm4 = value;
                OnPropertyChanged("Data_HistoricalAlarm4");
            }
        }

        private int _dataHistoricalAlarm5;
        public int Data_HistoricalAlarm5
        {
            get => _dataHistoricalAlarm5;
            set
            {
                _dataHistoricalAlarm5 = value;
                OnPropertyChanged("Data_HistoricalAlarm5");
            }
        }

        private int _dataHistoricalAlarm6;
        public int Data_HistoricalAlarm6
        {
            get => _dataHistoricalAlarm6;
            set
            {
                _dataHistoricalAlarm6 = value;
                OnPropertyChanged("Data_HistoricalAlarm6");
            }
        }

        private int _dataHistoricalAlarm7;
        public int Data_HistoricalAlarm7
        {
            get => _dataHistoricalAlarm7;
            set
            {
                _dataHistoricalAlarm7 = value;
                OnPropertyChanged("Data_HistoricalAlarm7");
            }
        }

        private int _dataHistoricalAlarm8;
        public int Data_HistoricalAlarm8
        {
            get => _dataHistoricalAlarm8;
            set
            {
                _dataHistoricalAlarm8 = value;
                OnPropertyChanged("Data_HistoricalAlarm8");
            }
        }

        private int _dataHistoricalAlarm9;
        public int Data_HistoricalAlarm9
        {
            get => _dataHistoricalAlarm9;
            set
            {
                _dataHistoricalAlarm9 = value;
                OnPropertyChanged("Data_HistoricalAlarm9");
            }
        }

        private int _dataHistoricalAlarm10;
        public int Data_HistoricalAlarm10
        {
            get => _dataHistoricalAlarm10;
            set
            {
                _dataHistoricalAlarm10 = value;
                OnPropertyChanged("Data_HistoricalAlarm10");
            }
        }

        private int _dataHistoricalAlarm11;
        public int Data_HistoricalAlarm11
        {
            get => _dataHistoricalAlarm11;
            set
            {
                _dataHistoricalAlarm11 = value;
                OnPropertyChanged("Data_HistoricalAlarm11");
            }
        }

        private int _dataHistoricalAlarm12;
        public int Data_HistoricalAlarm12
        {
            get => _dataHistoricalAlarm12;
            set
            {
                _dataHistoricalAlarm12 = value;
                OnPropertyChanged("Data_HistoricalAlarm12");
            }
        }

        private int _dataHistoricalAlarm13;
        public int Data_HistoricalAlarm13
        {
            get => _dataHistoricalAlarm13;
            set
            {
                _dataHistoricalAlarm13 = value;
                OnPropertyChanged("Data_HistoricalAlarm13");
            }
        }

        private int _dataHistoricalAlarm14;
        public int Data_HistoricalAlarm14
        {
            get => _dataHistoricalAlarm14;
            set
            {
                _dataHistoricalAlarm14 = value;
                OnPropertyChanged("Data_HistoricalAlarm14");
            }
        }

        private int _dataHistoricalAlarm15;
        public int Data_HistoricalAlarm15
        {
            get => _dataHistoricalAlarm15;
            set
            {
                _dataHistoricalAlarm15 = value;
                OnPropertyChanged("Data_HistoricalAlarm15");
            }
        }

        private int _dataHistoricalAlarm16;
        public int Data_HistoricalAlarm16
        {
            get => _dataHistoricalAlarm16;
            set
            {
                _dataHistoricalAlarm16 = value;
                OnPropertyChanged("Data_HistoricalAlarm16");
            }
        }

        private int _dataHistoricalAlarm17;
        public int Data_HistoricalAlarm17
        {
            get => _dataHistoricalAlarm17;
            set
            {
                _dataHistoricalAlarm17 = value;
                OnPropertyChanged("Data_HistoricalAlarm17");
            }
        }

        private int _dataHistoricalAlarm18;
        public int Data_HistoricalAlarm18
        {
            get => _dataHistoricalAlarm18;
            set
            {
                _dataHistoricalAlarm18 = value;
                OnPropertyChanged("Data_HistoricalAlarm18");
            }
        }

        private int _dataHistoricalAlarm19;
        public int Data_HistoricalAlarm19
        {
            get => _dataHistoricalAlarm19;
            set
            {
                _dataHistoricalAlarm19 = value;
                OnPropertyChanged("Data_HistoricalAlarm19");
            }
        }

        private string _dynamicName;
        /// <summary>
        /// DynamicName, DynamicData and DynamicData2 are plain notifying strings, null until
        /// written.
        /// </summary>
        public string DynamicName
        {
            get => _dynamicName;
            set
            {
                _dynamicName = value;
                OnPropertyChanged("DynamicName");
            }
        }

        private string _dynamicData;
        public string DynamicData
        {
            get => _dynamicData;
            set
            {
                _dynamicData = value;
                OnPropertyChanged("DynamicData");
            }
        }

        private string _dynamicData2;
        public string DynamicData2
        {
            get => _dynamicData2;
            set
            {
                _dynamicData2 = value;
                OnPropertyChanged("DynamicData2");
            }
        }

        private bool _isDynamicWarning;
        /// <summary>
        /// The four Dynamic flags are plain booleans: they are not gated by IsConfigInitialized,
        /// log nothing, are left out of both isDataWarning and isDataOver, and notify even when the
        /// value does not change.
        /// </summary>
        public bool IsDynamicWarning
        {
            get => _isDynamicWarning;
            set
            {
                _isDynamicWarning = value;
                OnPropertyChanged("IsDynamicWarning");
            }
        }

        private bool _isDynamic2Warning;
        public bool IsDynamic2Warning
        {
            get => _isDynamic2Warning;
            set
            {
                _isDynamic2Warning = value;
                OnPropertyChanged("IsDynamic2Warning");
            }
        }

        private bool _isDynamicOver;
        public bool IsDynamicOver
        {
            get => _isDynamicOver;
            set
            {
                _isDynamicOver = value;
                OnPropertyChanged("IsDynamicOver");
            }
        }

        private bool _isDynamic2Over;
        public bool IsDynamic2Over
        {
            get => _isDynamic2Over;
            set
            {
                _isDynamic2Over = value;
                OnPropertyChanged("IsDynamic2Over");
            }
        }

        #region 镜头参数

        /// <summary>
        /// Public field with no change notification; nothing in this class reads it.
        /// </summary>
        public bool IsDeveloperParamSetting;

        private int _lowDeveloperParam1;
        /// <summary>
        /// The Low and High developer parameters come in five pairs; the class stores and notifies
        /// them without checking that Low stays below High.
        /// </summary>
        public int LowDeveloperParam1
        {
            get => _lowDeveloperParam1;
            set
            {
                _lowDeveloperParam1 = value;
                OnPropertyChanged("LowDeveloperParam1");
            }
        }

        private int _highDeveloperParam1;
        public int HighDeveloperParam1
        {
            get => _highDeveloperParam1;
            set
            {
                _highDeveloperParam1 = value;
                OnPropertyChanged("HighDeveloperParam1");
            }
        }

        private int _lowDeveloperParam2;
        public int LowDeveloperParam2
        {
            get => _lowDeveloperParam2;
            set
            {
                _lowDeveloperParam2 = value;
                OnPropertyChanged("LowDeveloperParam2");
            }
        }

        private int _highDeveloperParam2;
        public int HighDeveloperParam2
        {
            get => _highDeveloperParam2;
            set
            {
                _highDeveloperParam2 = value;
                OnPropertyChanged("HighDeveloperParam2");
            }
        }

        private int _lowDeveloperParam3;
        public int LowDeveloperParam3
        {
            get => _lowDeveloperParam3;
            set
            {
                _lowDeveloperParam3 = value;
                OnPropertyChanged("LowDeveloperParam3");
            }
        }

        private int _highDeveloperParam3;
        public int HighDeveloperParam3
        {
            get => _highDeveloperParam3;
            set
            {
                _highDeveloperParam3 = value;
                OnPropertyChanged("HighDeveloperParam3");
            }
        }

        private int _lowDeveloperParam4;
        public int LowDeveloperParam4
        {
            get => _lowDeveloperParam4;
            set
            {
                _lowDeveloperParam4 = value;
                OnPropertyChanged("LowDeveloperParam4");
            }
        }

        private int _highDeveloperParam4;
        public int HighDeveloperParam4
        {
            get => _highDeveloperParam4;
            set
            {
                _highDeveloperParam4 = value;
                OnPropertyChanged("HighDeveloperParam4");
            }
        }

        private int _lowDeveloperParam5;
        public int LowDeveloperParam5
        {
            get => _lowDeveloperParam5;
            set
            {
                _lowDeveloperParam5 = value;
                OnPropertyChanged("LowDeveloperParam5");
            }
        }

        private int _highDeveloperParam5;
        public int HighDeveloperParam5
        {
            get => _highDeveloperParam5;
            set
            {
                _highDeveloperParam5 = value;
                OnPropertyChanged("HighDeveloperParam5");
            }
        }

        private int _opticalRatio;
        /// <summary>
        /// OpticalRatio, LeadScrew, FocusPowerOnBack and StrayLightAlarmSensitivity only store and
        /// notify; none of them feeds a calculation here.
        /// </summary>
        public int OpticalRatio
        {
            get => _opticalRatio;
            set
            {
                _opticalRatio = value;
                OnPropertyChanged("OpticalRatio");
            }
        }

        private int _leadScrew;
        public int LeadScrew
        {
            get => _leadScrew;
            set
            {
                _leadScrew = value;
                OnPropertyChanged("LeadScrew");
            }
        }

        private int _focusPowerOnBack;
        public int FocusPowerOnBack
        {
            get => _focusPowerOnBack;
            set
            {
                _focusPowerOnBack = value;
                OnPropertyChanged("FocusPowerOnBack");
            }
        }

        private int _strayLightAlarmSensitivity;
        public int StrayLightAlarmSensitivity
        {
            get => _strayLightAlarmSensitivity;
            set
            {
                _strayLightAlarmSensitivity = value;
                OnPropertyChanged("StrayLightAlarmSensitivity");
            }
        }
        private bool _forbiddenDewTempDiffAlarm;
        /// <summary>
        /// Suppresses IsDewTmpOver, but writing it re-runs nothing itself; it is read only inside
        /// the Data_DewTemp and DewTempLimit setters.
        /// </summary>
        public bool ForbiddenDewTempDiffAlarm
        {
            get => _forbiddenDewTempDiffAlarm;
            set
            {
                _forbiddenDewTempDiffAlarm = value;
                OnPropertyChanged("ForbiddenDewTempDiffAlarm");
            }
        }

        private double _dewTempLimit;
        /// <summary>
        /// Margin added to the dew reading; writing it re-derives Data_DewTempOutput and re-runs
        /// the same dew check as the Data_DewTemp setter.
        /// </summary>
        public double DewTempLimit
        {
            get => _dewTempLimit;
            set
            {
                _dewTempLimit = value;
                OnPropertyChanged("DewTempLimit");
                // For example, with Data_DewTemp at 12, raising the limit from 3 to 5 moves the
                // threshold from 15 to 17, so an Fcs reading of 16 now trips the flag.
                Data_DewTempOutput = Data_DewTemp + _dewTempLimit;
                IsDewTmpOver = (Data_UpTmp < Data_DewTempOutput || Data_DownTmp < Data_DewTempOutput
                               || Data_FcsTmp < Data_DewTempOutput) && !ForbiddenDewTempDiffAlarm;
                FloatingWindow.GlobalInst.IsDataOver = isDataOver;
            }
        }

        private int _developerParamEditable1;
        /// <summary>
        /// DeveloperParamEditable1 to 3 are plain notifying integers with no checks.
        /// </summary>
        public int DeveloperParamEditable1
        {
            get => _developerParamEditable1;
            set
            {
                _developerParamEditable1 = value;
                OnPropertyChanged("DeveloperParamEditable1");
            }
        }

        private int _developerParamEditable2;
        public int DeveloperParamEditable2
        {
            get => _developerParamEditable2;
            set
            {
                _developerParamEditable2 = value;
                OnPropertyChanged("DeveloperParamEditable2");
            }
        }

        private int _developerParamEditable3;
        public int DeveloperParamEditable3
        {
            get => _developerParamEditable3;
            set
            {
                _developerParamEditable3 = value;
                OnPropertyChanged("DeveloperParamEditable3");
            }
        }
        #endregion

        //字段更改通知
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged synchronously on the calling thread, and the ?. skips the call
        /// when no handler is attached. Every caller in this class passes the name as a literal, so
        /// the CallerMemberName default is never used and renaming a property means editing its
        /// literal as well.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        //报警和超限重置
        public void ResetWarningAndOverData()
        {
            // The flags are cleared first; afterwards IsConfigInitialized stays false, so every alarm
            // flag setter ignores writes until a caller sets it true again.
            ResetWarningData();
            ResetOverData();
            IsConfigInitialized = false;
        }

        /// <summary>
        /// Record queue created along with each DataSource and exposed as a public field;
        /// RecordQueue decides what its two constructor arguments mean.
        /// </summary>
        public RecordQueue DataRecordQueue = new RecordQueue(75 * 60, 0.2);  //数据记录队列
    }
}
