/*
 * Polls a PLC over OPC UA and copies its scaled sensor readings and alarm limits into the shared
 * DataSource. The single instance is built in the static constructor, which opens the connection
 * to the configured host on port 14840. RunPLCHelperProccess then loops every 100 ms: it reads
 * limits with GetConfig, reads values with ReadData and runs one queued background action. Reads
 * are marshalled synchronously onto the floating window's dispatcher, and the first exception that
 * escapes ends the loop, marks the window disconnected and clears the warning states.
 */
using DevExpress.Xpf.Charts;
using EMCommunication;
using System;
using System.Threading;
using System.Timers;
using System.Windows;

namespace LaserHeadMonitor
{
    class PLCBusHelper
    {
        /// <summary>
        /// Created once by the static constructor, so the OPC UA connection is attempted the first
        /// time the class is used.
        /// </summary>
        public static PLCBusHelper GlobalPLCBusHelper;

        static PLCBusHelper()
        {
            GlobalPLCBusHelper = new PLCBusHelper(CommunicationData.Source);
        }

        private DataSource DataSource;
        public EMCommunication.PLC62541Connection _OPCUA62541Client;        
        public PLCBusHelper(DataSource dataSource)
        {
            _OPCUA62541Client = new EMCommunication.PLC62541Connection();
            _OPCUA62541Client.Connect62541OPCUA("opc.tcp://" +  EMParameter.UserParamtersOp.GlobalUserParamterOp.strLinuxIP + ":14840", false);
            this.DataSource = dataSource;
        }

        /// <summary>
        /// 接收处理
        /// 每100毫秒循环读取配置和数据，并执行后台队列。
        /// </summary>
        public void RunPLCHelperProccess()
        {
            // In simulation mode this returns at once, leaving IsConnect false and nothing polled.
            if (App.bSimulationMode)
            {
                return;
            }
            try
            {
                while (true)
                {
                    /*连接成功*/
                    FloatingWindow.GlobalInst.Dispatcher.BeginInvoke((Action)(() => {
                        FloatingWindow.GlobalInst.IsConnect = true;
                    }));
                    // GetConfig and ReadData wait for their reads on the dispatcher; a failed data
                    // read is thrown on to the catch below.
                    GetConfig();
                    ReadData();
                    //执行后台队列
                    var action = BackgroundQueue.Dequeue();
                    if (action != null)
                    {
                        action.Item1.DynamicInvoke(action.Item2);
                    }
                    Thread.Sleep(100);
                }
            }
            catch
            {
                /*连接断开*/
                FloatingWindow.GlobalInst.Dispatcher.BeginInvoke((Action)(() => {
                    FloatingWindow.GlobalInst.IsConnect = false;
                    CommunicationData.Source.ResetWarningAndOverData();
                }));
            }
        }

      

        private T ReadPlcPinVariable<T>(string PinName)
        {
            return _OPCUA62541Client.ReadPlcPinVariable<T>(PinName);
        }
        /// <summary>
        /// Global variables are read through a separate client call from pin variables, and this
        /// method is virtual, so a derived class can replace it.
        /// </summary>
        public virtual T ReadPlcGlobalVariable<T>(string PinName)
        {
            return _OPCUA62541Client.ReadPlcGlobalVariable<T>(PinName);
        }

        /// <summary>
        /// 读数据
        /// </summary>
        public void ReadData()
        {
            if (App.bSimulationMode)
            {
                return;
            }
            // Every read runs on the UI thread, so a slow controller stalls the window for the
            // whole batch; this thread waits for it, so batches never pile up.
            FloatingWindow.GlobalInst.Dispatcher.Invoke(() =>
            {
                // If one read fails, later fields keep their old values and the error is thrown
                // on, so the polling loop shows the link as broken.
                //焦点
                this.DataSource.Data_FocalPos = ReadPlcPinVariable<int>("g_noPositionSetFocus") / 1000.0; //mm
                //随动
                this.DataSource.Data_FollowPos = ReadPlcPinVariable<int>("g_niBS12KActualFocus") / 1000.0; //mm
                //焦深校正
                this.DataSource.Data_FocusShiftValue = ReadPlcGlobalVariable<double>("g_fFocusShiftValue"); //mm

                this.DataSource.ALM = ReadPlcPinVariable<short>("g_niBS12KFocusMotorErrorCode");
                // Raw values are integers scaled by the divisor to the unit in the trailing
                // comment; for example, a raw 2534 for the top window becomes 25.34 °C.
                this.DataSource.Data_UpTmp = ReadPlcPinVariable<short>("g_niBS12KTopProtectiveWindowTemper") / 100.0; //℃
                this.DataSource.Data_DownTmp = ReadPlcPinVariable<short>("g_niBS12KBottomProtectiveWindowTemper") / 100.0; //℃
                this.DataSource.Data_FcsTmp = ReadPlcPinVariable<short>("g_niBS12KFocusLensTemperature") / 100.0; //℃
                this.DataSource.Data_ColTmp = ReadPlcPinVariable<short>("g_niBS12KCavityTemperature") / 100.0; //℃
                this.DataSource.Data_CavPre = ReadPlcPinVariable<short>("g_niBS12KCavityPressure") / 10.0; //mbar
                this.DataSource.Data_GraX = ReadPlcPinVariable<short>("g_niBS12KGravityAngleX");
                this.DataSource.Data_GraY = ReadPlcPinVariable<short>("g_niBS12KGravityAngleY");
                this.DataSource.Data_GraZ = ReadPlcPinVariable<short>("g_niBS12KGravityAngleZ");
                this.DataSource.Data_DewTemp = ReadPlcPinVariable<short>("g_niBS12KEHum") / 100.0;//登露点值是数据除以100
                // On KE heads the gas pressure carries one more decimal: a raw 120 gives 1.20 bar
                // there and 12.0 bar on other heads. KE heads also derive the bottom-window
                // in-position value from the lens flag, where true gives 0 and false gives 1.
                if (App.AppBSKType == BSKType.KE)
                {
                    bool eLenseFlag = ReadPlcPinVariable<Boolean>("g_biBS12KElense");
                    this.DataSource.Data_CutPre = ReadPlcPinVariable<short>("g_niBS12KCuttingGasPressure") / 100.0; //bar

                    if(eLenseFlag)
                    {
                        this.DataSource.Data_DownIns = 0;//全部有值
                    }
                    else
                    {
                        this.DataSource.Data_DownIns = 1;
                    }

                }
                else
                {
                    // Other head types report the in-position value directly.
                    this.DataSource.Data_DownIns = ReadPlcPinVariable<short>("g_niBS12KBottomProtectiveWindowInPosition");
                    this.DataSource.Data_CutPre = ReadPlcPinVariable<short>("g_niBS12KCuttingGasPressure") / 10.0; //bar
                }

                // The boolean becomes 1 or 0. The frame counter reset below is reached only when
                // every read in the batch succeeded, which is what holds off the window's frame
                // timeout.
                this.DataSource.Data_Sldins = Convert.ToInt32(ReadPlcPinVariable<Boolean>("g_biBS12KEbody"));
                /*数据通讯更新*/
                CommunicationData.Source.FrameMonitorData = 0;
            });
        }
        /// <summary>
        /// 获取配置
        /// </summary>
        private void GetConfig()
        {
            if (App.bSimulationMode)
            {
                return;
            }
            // Unlike ReadData, failures here are swallowed inside the dispatcher call. Fields read
            // before the failure keep their new values, and the polling loop continues.
            FloatingWindow.GlobalInst.Dispatcher.Invoke(() =>
            {
                try
                {
                    // While IsConfigSetting is true, the PLC limits are not read, so they cannot
                    // overwrite the DataSource limits during that time.
                    if (this.DataSource.IsConfigSetting)
                    {
                        return;
                    }
                    this.DataSource.Config_Offset = ReadPlcPinVariable<short>("g_niBS12KZeroFocusOffsetDisplay") / 1000.0; //mm
                    this.DataSource.Config_UpTmp = ReadPlcPinVariable<short>("g_niBS12KTopProtectiveWindowTemperAlarmSet") / 100.0; //℃
                    this.DataSource.Config_DownTmp = ReadPlcPinVariable<short>("g_niBS12KBottomProtectiveWindowTemperAlarmSet") / 100.0; //℃
                    this.DataSource.Config_FcsTmp = ReadPlcPinVariable<short>("g_niBS12KFocusLensTemperatuerAlarmSet") / 100.0; //℃
                    this.DataSource.Config_ColTmp = ReadPlcPinVariable<short>("g_niBS12KCavityTemperatureAlarmSet") / 100.0; //℃
                    this.DataSource.Config_CavPre = ReadPlcPinVariable<short>("g_niBS12K_CavityAlarmPressureSet") / 10.0; //mbar
                    this.DataSource.Config_CutPre = ReadPlcPinVariable<short>("g_niBS12KECutTPreLim") / 10.0; //bar
                    this.DataSource.Config_TempProm = ReadPlcPinVariable<short>("g_niBSKEProtectiveWindowTipsTemper") / 100.0; //℃
                    this.DataSource.Config_TRiseProm = ReadPlcPinVariable<short>("g_niProtectiveWindowTemperRiseAlarm1") / 100.0; //℃
                    this.DataSource.Config_TempRise = ReadPlcPinVariable<short>("g_niProtectiveWindowTemperRiseAlarm2") / 100.0; //℃
                    this.DataSource.Config_ColProm = ReadPlcPinVariable<short>("g_niBSKECavityTipsTemper") / 100.0; //℃
                    // Any nonzero raw value becomes true.
                    this.DataSource.ForbiddenDewTempDiffAlarm = Convert.ToBoolean(ReadPlcPinVariable<short>("g_biDewPointAlarmEnable"));
                    this.DataSource.DewTempLimit = ReadPlcPinVariable<short>("g_biDewPointOffset") / 100.0;//温升值是温度值除以100
                    // Config_Tmp mirrors the top-window temperature limit.
                    this.DataSource.Config_Tmp = this.DataSource.Config_UpTmp;
                    // Set after the reads, so a failed read leaves the limits unused.
                    this.DataSource.IsConfigInitialized = true;
                }
                catch
                {
                    /*数据通讯超时*/
                }
            });
        }
    }
}
