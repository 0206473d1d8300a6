/*
 * Hosts the floating monitor window. It starts the link to the laser head on a background task,
 * picking the WebSocket client, Modbus or PLC from the saved connection type, and runs two
 * dispatcher timers over the shared DataSource. The slow timer rotates which temperature or
 * pressure is shown and counts seconds without a data frame, closing the link when the limit is
 * reached. The fast timer queues samples and writes the record file when an over-limit flag trips.
 * The connection helpers set IsConnect through this window's dispatcher, and lines from a local
 * UDP log server are appended to LogBox.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WebSocketSharp;
using DevExpress.Xpf.Core;
using LaserHeadMonitor.Properties;
using System.Windows.Threading;
using EMLoggerOp;

namespace LaserHeadMonitor
{
    /// <summary>
    /// 悬浮监控窗口
    /// </summary>
    public class FloatingWindow : Window
    {
        /// <summary>
        /// Assigned in the constructor and read by the connection helpers to reach this window's
        /// dispatcher; a later instance replaces it.
        /// </summary>
        public static FloatingWindow GlobalInst;

        //监控显示定时器
        private System.Windows.Threading.DispatcherTimer MainShowTimer;
        /// <summary>
        /// Seconds per display tick; the frame timeout adds this same value on each tick, so
        /// changing it also changes how fast FrameMonitorData counts.
        /// </summary>
        private double MainShowTimerInterval = 2;
        /// <summary>
        /// Selects the value shown on the next tick: 0 down window, 1 up window, 2 focus lens, 3
        /// cutting pressure; any other value resets it to 0.
        /// </summary>
        private int MainShowTimerCount = 0;
        //记录定时器
        private System.Windows.Threading.DispatcherTimer RecordTimer;
        /// <summary>
        /// Sampling period in seconds, so about five samples per second are queued while connected.
        /// </summary>
        private double RecordTimerInterval = 0.2;
        //上下文
        private DataSource datasource = CommunicationData.Source;
        //窗口触发标志
        private UpTrigger upTrigger_UpTmp = new UpTrigger();
        /// <summary>
        /// Like the up-window trigger above, each trigger keeps its state between record ticks,
        /// which is why they are fields and not locals in SaveRecord.
        /// </summary>
        private UpTrigger upTrigger_DownTmp = new UpTrigger();
        private UpTrigger upTrigger_FcsTmp = new UpTrigger();
        private UpTrigger upTrigger_CutPre = new UpTrigger();

        public FloatingWindow()
        {
            Theme theme = Theme.FindTheme("Office2019Colorful");
            ThemeManager.SetTheme(this, theme);
            // Assigned before the connection task starts, because the helpers use
            // FloatingWindow.GlobalInst.Dispatcher as soon as their loops run.
            GlobalInst = this;
            // LogBox is created in code and must exist before WriteLog's first dispatched append.
            LogBox = new System.Windows.Controls.RichTextBox();
            // The timers start before any data arrives; until a helper sets IsConnect they only
            // rotate the display and hold FrameMonitorData at zero.
            StartTimer();
            // The helper loops block their thread (the PLC loop runs until an exception), so they
            // run on a pool task rather than the UI thread; an unlisted connection type starts
            // nothing.
            Task.Run(() =>
            {
                /*启动数据接收处理*/
                switch (CommunicationData.SaveSource.MonitorConnectType)
                {
                    case ConnectType.Wifi:
                        ClientHelper.GlobalClientHelper.RunClientHelperProccess();
                        break;
                    case ConnectType.ModBus:
                        ModbusHelper.GlobalModbusHelper.RunModbusHelperProccess();
                        break;
                    case ConnectType.PLC:
                        PLCBusHelper.GlobalPLCBusHelper.RunPLCHelperProccess();
                        break;
                    default:
                        break;
                }
            });
            
            // Subscribed before the monitor task starts, so no message that arrives first is
            // missed.
            EMLoggerOp.LogOperationUdpServer.UdpServerReceived += WriteLog;
            // Connecting and monitoring run off the UI thread; received lines reach WriteLog,
            // which hands them to the dispatcher.
            Task.Run(() =>
            {
                EMLoggerOp.LogOperationUdpServer.Connect("127.0.0.1", 8181);
                EMLoggerOp.LogOperationUdpServer.StartMonitor();
            });
            this.Closed += WindowClosed;
        }

        #region 公有类
        /*
         * 监控使能
         */
        public static readonly DependencyProperty IsMonitorProperty = DependencyProperty.Register("IsMonitor", typeof(Boolean), typeof(FloatingWindow), new PropertyMetadata(false, null));
        public bool IsMonitor
        {
            get { return (bool)GetValue(IsMonitorProperty); }
            set { SetValue(IsMonitorProperty, value); }
        }
        /*
         * 日志盒
         */
        public static readonly DependencyProperty LogBoxProperty = DependencyProperty.Register("LogBox", typeof(RichTextBox), typeof(FloatingWindow), new PropertyMetadata(null, null));
        public System.Windows.Controls.RichTextBox LogBox
        {
            get { return (System.Windows.Controls.RichTextBox)GetValue(LogBoxProperty); }
            set { SetValue(LogBoxProperty, value); }
        }
        /*
         * 连接状态
         */
        //图标控制
        public static readonly DependencyProperty IsConnectProperty = DependencyProperty.Register("IsConnect", typeof(bool), typeof(FloatingWindow), new PropertyMetadata(false, null));
        /// <summary>
        /// Set true by the PLC loop on every pass and false when it fails; both timer handlers
        /// branch on it.
        /// </summary>
        public bool IsConnect
        {
            get { return (bool)GetValue(IsConnectProperty); }
            set { SetValue(IsConnectProperty, value); }
        }
        /*
         * 数据报警
         */
        //图标控制
        public static readonly DependencyProperty IsDataWarningProperty = DependencyProperty.Register("IsDataWarning", typeof(bool), typeof(FloatingWindow), new PropertyMetadata(false, null));
        public bool IsDataWarning
        {
            get { return (bool)GetValue(IsDataWarningProperty); }
            set { SetValue(IsDataWarningProperty, value); }
        }
        /*
         * 数据超限
         */
        //图标控制
        public static readonly DependencyProperty IsDataOverProperty = DependencyProperty.Register("IsDataOver", typeof(bool), typeof(FloatingWindow), new PropertyMetadata(false, null));
        public bool IsDataOver
        {
            get { return (bool)GetValue(IsDataOverProperty); }
            set { SetValue(IsDataOverProperty, value); }
        }
        /*
         * 固件更新
         */
        //图标控制
        public static readonly DependencyProperty IsFirmwareUpdatingProperty = DependencyProperty.Register("IsFirmwareUpdating", typeof(bool), typeof(FloatingWindow), new PropertyMetadata(false, null));
        /// <summary>
        /// While true, Disconnect leaves the WebSocket client open, including when the frame
        /// timeout fires.
        /// </summary>
        public bool IsFirmwareUpdating
        {
            get { return (bool)GetValue(IsFirmwareUpdatingProperty); }
            set { SetValue(IsFirmwareUpdatingProperty, value); }
        }
        //消息显示
        public static readonly DependencyProperty FirmwareUpdatingMsgProperty = DependencyProperty.Register("FirmwareUpdatingMsg", typeof(string), typeof(FloatingWindow), new PropertyMetadata("", null));
        public string FirmwareUpdatingMsg
        {
            get { return (string)GetValue(FirmwareUpdatingMsgProperty); }
            set { SetValue(FirmwareUpdatingMsgProperty, value); }
        }
        #endregion
        
        #region 窗口闭合
        private void WindowClosed(object sender, EventArgs e)
        {
            // The timers stop first so no tick runs against a link that is being torn down.
            MainShowTimer.Stop();
            RecordTimer.Stop();
            Disconnect();
            if(CommunicationData.SaveSource.MonitorConnectType == ConnectType.Wifi)
            {
                TimeSpan now = new TimeSpan(DateTime.Now.Ticks);
                // After the close request, this waits on the UI thread until the WebSocket state
                // leaves Open and Closing, or logs an error and gives up after about five seconds.
                while (ClientHelper.GlobalClientHelper.State == WebSocketState.Open || ClientHelper.GlobalClientHelper.State == WebSocketState.Closing)
                {
                    TimeSpan timeSpan = now.Subtract(new TimeSpan(DateTime.Now.Ticks));
                    // Duration makes the difference positive, since the start time is earlier than
                    // each new reading.
                    timeSpan = timeSpan.Duration();
                    if (timeSpan.Seconds >= 5)
                    {
                        LogHelper.Error(Properties.Resources.连接断开);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        protected void Disconnect()
        {
            //断开连接
            if(CommunicationData.SaveSource.MonitorConnectType == ConnectType.Wifi)
            {
                // Skipped while firmware is updating, so that link stays open; for the Modbus and
                // PLC types this method does nothing.
                if (!this.IsFirmwareUpdating)
                {
                    /*通讯解除绑定*/
                    ClientHelper.GlobalClientHelper.Close();
                }
            }
        }
        #endregion
        #region 定时器开启
        /// <summary>
        /// 定时器开启
        /// </summary>
        private void StartTimer()
        {
            // Both timers are DispatcherTimers, so their handlers run on the UI thread and can
            // write DataSource values and dependency properties directly.
            MainShowTimer = new System.Windows.Threading.DispatcherTimer();
            MainShowTimer.Tick += new EventHandler(MainShowTime_Tick);
            MainShowTimer.Interval = TimeSpan.FromSeconds(MainShowTimerInterval);
            MainShowTimer.Start();

            RecordTimer = new System.Windows.Threading.DispatcherTimer();
            RecordTimer.Tick += new EventHandler(RecordTime_Tick);
            RecordTimer.Interval = TimeSpan.FromSeconds(RecordTimerInterval);
            RecordTimer.Start();
        }
        #endregion

        #region 页面显示定时器
        /// <summary>
        /// 页面显示定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainShowTime_Tick(object sender, EventArgs e)
        {
            // Each case copies one sensor's value, rise value and flags into the shared Dynamic
            // fields the window displays, then advances. The default case only resets. With the 2
            // s interval a full cycle is five ticks (10 s), and cutting pressure stays on screen
            // for two ticks (4 s) while each other value shows for one.
            switch (MainShowTimerCount)
            {
                case 0:
                    datasource.DynamicName = Properties.Resources.下保护镜温度;
                    datasource.DynamicData = string.Format("{0}°C", datasource.Data_DownTmp);
                    datasource.IsDynamicWarning = datasource.IsDownTmpWarning;
                    datasource.IsDynamicOver = datasource.IsDownTmpOver;
                    // The bracketed second value is the temperature rise, which has its own
                    // warning and over-limit flags.
                    datasource.DynamicData2 = string.Format("({0}°C)", datasource.Data_DownTmpDiff);
                    datasource.IsDynamic2Warning = datasource.IsDownTmpRiseWarning;
                    datasource.IsDynamic2Over = datasource.IsDownTmpRiseOver;
                    MainShowTimerCount++;
                    break;
                case 1:
                    datasource.DynamicName = Properties.Resources.上保护镜温度;
                    datasource.DynamicData = string.Format("{0}°C", datasource.Data_UpTmp);
                    datasource.IsDynamicWarning = datasource.IsUpTmpWarning;
                    datasource.IsDynamicOver = datasource.IsUpTmpOver;
                    datasource.DynamicData2 = string.Format("({0}°C)", datasource.Data_UpTmpDiff);
                    datasource.IsDynamic2Warning = datasource.IsUpTmpRiseWarning;
                    datasource.IsDynamic2Over = datasource.IsUpTmpRiseOver;
                    MainShowTimerCount++;
                    break;
                case 2:
                    datasource.DynamicName = Properties.Resources.聚焦镜温度;
                    datasource.DynamicData = string.Format("{0}°C", datasource.Data_FcsTmp);
                    datasource.IsDynamicWarning = datasource.IsFcsTmpWarning;
                    datasource.IsDynamicOver = datasource.IsFcsTmpOver;
                    datasource.DynamicData2 = string.Format("({0}°C)", datasource.Data_FcsTmpDiff);
                    datasource.IsDynamic2Warning = datasource.IsFcsTmpRiseWarning;
                    datasource.IsDynamic2Over = datasource.IsFcsTmpRiseOver;
                    MainShowTimerCount++;
                    break;
                case 3:
                    datasource.DynamicName = Properties.Resources.切割气压;
                    datasource.DynamicData = string.Format("{0}bar", datasource.Data_CutPre);
                    // Cutting pressure has no warning tier and no second value.
                    datasource.IsDynamicWarning = false;
                    datasource.IsDynamicOver = datasource.IsCutPreOver;
                    datasource.DynamicData2 = "";
                    datasource.IsDynamic2Warning = false;
                    datasource.IsDynamic2Over = false;
                    MainShowTimerCount++;
                    break;
                default:
                    MainShowTimerCount = 0;
                    break;
            }
           

            if (this.IsConnect)
            { 
                //数据接收超时
                if (datasource.FrameMonitorData >= datasource.FrameMonitorMax)
                {
                    LogHelper.Error(String.Format("{0}{1}{2}", Properties.Resources.超过, datasource.FrameMonitorMax, Properties.Resources.秒未接收数据帧));
                    // The count is reset before Disconnect, so each expiry logs once instead of on
                    // every following tick.
                    datasource.FrameMonitorData = 0;

                    Disconnect();
                }
                else
                {
                    datasource.FrameMonitorData += MainShowTimerInterval;
                }
            }
            else
            {
                // Held at 0 while disconnected, so a reconnect starts a fresh timeout.
                datasource.FrameMonitorData = 0;
            }
        }
        #endregion

        #region 记录时间定时器
        /// <summary>
        /// 记录时间定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecordTime_Tick(object sender, EventArgs e)
        {
            if (this.IsConnect)
            {
                // Each connected tick enqueues the current four values, then checks for an
                // over-limit trip.
                AddRecord(datasource.DataRecordQueue, datasource.Data_UpTmp, datasource.Data_DownTmp, datasource.Data_FcsTmp, datasource.Data_CutPre);
                SaveRecord();
            }
            else
            {
                // SaveRecord still runs first here, so a trip on this tick is written together
                // with the samples already collected. The queue is emptied only afterwards, so
                // stale samples do not lead the next session.
                SaveRecord();
                datasource.DataRecordQueue.Clear();
            }
        }
        #endregion
        #region 记录存储
        /// <summary>
        /// 记录存储
        /// </summary>
        private void SaveRecord()
        {
            //检测上升沿
            upTrigger_UpTmp.Now = datasource.IsUpTmpOver;
            upTrigger_DownTmp.Now = datasource.IsDownTmpOver;
            upTrigger_FcsTmp.Now = datasource.IsFcsTmpOver;
            upTrigger_CutPre.Now = datasource.IsCutPreOver;
            // All four Now assignments above run before this test, so short-circuit evaluation
            // never leaves a trigger without the current sample.
            if (   upTrigger_UpTmp.OutPut
                || upTrigger_DownTmp.OutPut
                || upTrigger_FcsTmp.OutPut
                || upTrigger_CutPre.OutPut)
            {
                //保存记录
                datasource.DataRecordQueue.WriteXMLFile();
            }
        }

        /// <summary>
        /// 增加记录
        /// </summary>
        /// <param name="recordQueue"></param>
        /// <param name="upTmp"></param>
        /// <param name="downTmp"></param>
        /// <param name="fcsTmp"></param>
        /// <param name="cutPre"></param>
        private void AddRecord(RecordQueue recordQueue, double upTmp, double downTmp, double fcsTmp, double cutPre)
        {
            recordQueue.Enqueue(upTmp, downTmp, fcsTmp, cutPre);
        }
        #endregion
        /// <summary>
        /// Expects messages shaped time|type|type@colour@text; the colour is any string
        /// BrushConverter accepts, such as a colour name or #AARRGGBB. A message with fewer
        /// separators throws inside the dispatcher callback.
        /// </summary>
        private void WriteLog(string msg)
        {
            //日志区显示消息
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
            {
                //从消息取出提示头信息
                string[] dt_msg = msg.Split("|".ToCharArray(), 3);
                string datetime = dt_msg[0];
                string logType = dt_msg[1];
                //配置消息颜色
                string logmsg = dt_msg[2];
                // Splitting into at most three parts keeps any further '|' or '@' in the text. For
                // "T|L|K@Red@a@b" the appended run reads "Ta@b" in red.
                string[] argb_msg = logmsg.Split("@".ToCharArray(), 3);
                BrushConverter bc = new BrushConverter();
                Brush brush = (Brush)bc.ConvertFromString(argb_msg[1]);
                logmsg = argb_msg[2];

                string strLogtype = argb_msg[0];

                //写入提示头信息，写入颜色消息文本
                Run run_logtype = new Run() { Text = datetime + logmsg, Foreground = brush };
                Paragraph paragraph = new Paragraph(run_logtype) { LineHeight = 0.1 };
                LogBox.Document.Blocks.Add(paragraph);
                // Scrolling after each append keeps the newest line visible.
                LogBox.ScrollToEnd();
            }));
        }

    }
}
