/*
 * Polls one Modbus RTU device at slave address 1 over a serial port and mirrors its holding
 * registers into a shared DataSource through the floating window's dispatcher.
 * RunModbusHelperProccess loops forever. While the port is closed it calls
 * CreateModBusRtuConnection. While it is open it runs the five Get readers in order, then dequeues
 * one pending write and invokes it on the same thread. SetConfigCommand and
 * SetDeveloperParamWriteCommand are what place those writes in the queue. A reader or queued write
 * that reports false closes the port, which sends the loop back to reconnecting. The helpers at
 * the end treat register words as 16-bit two's complement and join word pairs with the low word
 * first.
 */
using Modbus.Device;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace LaserHeadMonitor
{
    /// <summary>
    /// ModbusRTU帮助类
    /// 注意：
    /// 温漂“结果寄存器到温度的转换”中有一条：
    /// 异号数据代表着负数且使用二进制补数表示
    /// </summary>
    class ModbusHelper
    {
        /// <summary>
        /// Number of attempts each Get or Set method makes before it reports failure. Each attempt
        /// is further subject to the transport's own 3 retries set in CreateModBusRtuConnection.
        /// </summary>
        private int TryTime = 5; //重试次数

        /// <summary>
        /// Runs before the class is first used, so GlobalModbusHelper is already bound to
        /// CommunicationData.Source when callers reach it.
        /// </summary>
        static ModbusHelper()
        {
            GlobalModbusHelper = new ModbusHelper(CommunicationData.Source);
        }

        public ModbusHelper(DataSource dataSource)
        {
            DataSource = dataSource;
            // COMs is static, so every new instance overwrites the shared list. It becomes null if
            // port enumeration threw.
            COMs = MulGetHardwareInfo();
        }

        /// <summary>
        /// Assigned only after SerialPort.Open succeeds. Every Read, WriteSingle and WriteMultiple
        /// goes through it.
        /// </summary>
        private ModbusSerialMaster Master; //Master 实例
        private DataSource DataSource; //数据来源类
        private SerialPort SerialPort; //串口
        public static ModbusHelper GlobalModbusHelper; //全局唯一ModbusRTU帮助类

        /// <summary>
        /// 程序执行入口
        /// </summary>
        public void RunModbusHelperProccess()
        {
            // Never exits. Each pass is either a full poll plus one queued command, or one
            // connection attempt.
            while (true)
            {
                if (IsOpen)
                {
                    // The || chain short-circuits, so after the first failing reader the rest are
                    // skipped for that pass. GetConfig and GetDeveloperParamWrite return true
                    // without touching the bus while their Setting flags are set.
                    if (!GetConfig() || !GetData() || !GetState() || !GetDeveloperParamRead() || !GetDeveloperParamWrite())
                    {
                        SerialPort?.Close();
                        LogHelper.Error(Properties.Resources._485连接中断);
                        Thread.Sleep(500);
                    }

                    // Queued writes run here, between polling passes, so they share this thread
                    // with the loop's reads instead of using Master alongside them.
                    var obj = BackgroundQueue.Dequeue();
                    // When Dequeue yields null, b is null and the `is false` test below does not
                    // match, so an empty queue is not treated as a failure. Item2 must match the
                    // delegate's parameter list, or DynamicInvoke throws.
                    var b = obj?.Item1.DynamicInvoke(obj.Item2);
                    // Only a boolean false counts. SetConfig and SetDeveloperParamWrite return
                    // false once their retries are used up.
                    if (b is false)
                    {
                        SerialPort?.Close();
                        LogHelper.Error(Properties.Resources._485连接中断);
                        Thread.Sleep(500);
                    }
                    // Dispatched after every open pass, even one that just closed the port. The
                    // next iteration then sees IsOpen false and dispatches IsConnect = false.
                    FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() => { FloatingWindow.GlobalInst.IsConnect = true; }));//串口修复链接
                }
                else
                {
                    // The window and the DataSource are updated only through this dispatcher,
                    // never directly from the loop.
                    FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        FloatingWindow.GlobalInst.IsConnect = false;//断开串口链接
                        CommunicationData.Source.ResetWarningAndOverData();
                    }));

                    //断开，进入尝试连接队列
                    BackgroundQueue.ClearQueue();
                    // The port name comes from saved settings, with fixed 115200 baud, 8 data
                    // bits, no parity and one stop bit. A failed attempt sleeps 500 ms, which
                    // paces the retries.
                    CreateModBusRtuConnection(CommunicationData.SaveSource.COM, 115200, Parity.None, 8, StopBits.One);
                }
            }
        }

        /// <summary>
        /// 连接状态
        /// </summary>
        public bool IsOpen => SerialPort == null ? false : SerialPort.IsOpen;

        public static List<string> COMs; //可用串口列表
        /// <summary>
        /// 获取可用串口集合
        /// </summary>
        /// <returns></returns>
        public static List<string> MulGetHardwareInfo()
        {
            // Returns null rather than an empty list on failure, so users of COMs must handle
            // both.
            try
            {
                //可用串口名字列表
                var array = SerialPort.GetPortNames();
                return array.ToList();
            }
            catch (Exception ex)
            {
                LogHelper.Error(Properties.Resources._485获取串口列表出错 + " " + Properties.Resources.信息 + "：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 创建串口，物理连接激活器和与EM模块Modbus连接
        /// </summary>
        /// <param name="portName">串口名称</param>
        /// <param name="baudRate">波特率</param>
        /// <param name="parity">效验位</param>
        /// <param name="dataBits">数据位</param>
        /// <param name="stopBits">停止位</param>
        private void CreateModBusRtuConnection(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            try
            {
                //串口类
                SerialPort = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
                // Open throws if the port is missing or busy. The catch logs, closes and waits 500
                // ms, and IsOpen stays false, so the loop tries again.
                if (!SerialPort.IsOpen) SerialPort.Open();
                //Modbus通讯类
                Master = ModbusSerialMaster.CreateRtu(SerialPort);
                //主机通讯超时时间
                Master.Transport.ReadTimeout = 100;
                Master.Transport.WriteTimeout = 100;
                // With 100 ms timeouts and 3 transport retries, a silent device costs several
                // hundred milliseconds per register read. Each Get multiplies that by TryTime.
                Master.Transport.Retries = 3;
                Master.Transport.WaitToRetryMilliseconds = 10;

                // The full read chain runs once as a handshake with logging off. Any failure
                // closes the port, so only the single connect error is logged.
                if (SerialPort.IsOpen)
                {
                    if (!GetConfig(false) || !GetData(false) || !GetState(false) || !GetDeveloperParamRead(false) || !GetDeveloperParamWrite(false))
                    {
                        LogHelper.Error(Properties.Resources._485尝试连接出错);
                        SerialPort?.Close();
                        Thread.Sleep(500);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(Properties.Resources._485尝试连接出错 + " " + Properties.Resources.信息 + "：" + ex.Message);
                SerialPort?.Close();
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// 读取界面显示数据
        /// </summary>
        private bool GetData(bool showLog = true)
        {
            // Shared retry pattern: any exception counts as a failed attempt, and the first fully
            // successful attempt returns true.
            int tryTime = 0;
            while(tryTime < TryTime)
            {
                try
                {
                    // Registers 6 to 9 hold two 32-bit positions. Registers 13 to 19 hold seven
                    // 16-bit readings.
                    var data1 = Read(6, 4);
                    var data2 = Read(13, 7);
                    // True is returned as soon as both reads finish. The assignments run later on
                    // the UI thread, so exceptions inside them are not caught by this try.
                    FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() => {
                        // The word at the higher index is the high half. Example: data1[0]=0x86A0
                        // and data1[1]=0x0001 give 0x000186A0 = 100000, which becomes 100.0.
                        DataSource.Data_FocalPos = GetInt32FromTwoUshorts(data1[1], data1[0]) / 1000.0d; //焦点位置
                        DataSource.Data_FollowPos = GetInt32FromTwoUshorts(data1[3], data1[2]) / 1000.0d; //跟随位置

                        // Temperatures are hundredths of a degree read as signed. Example: 0xFF38
                        // is -200, which gives -2.00.
                        DataSource.Data_UpTmp = GetShortFromUshort(data2[0]) / 100.0d; //上板端温度
                        DataSource.Data_DownTmp = GetShortFromUshort(data2[1]) / 100.0d; //下板端温度
                        DataSource.Data_FcsTmp = GetShortFromUshort(data2[2]) / 100.0d; //透镜温度
                        DataSource.Data_ColTmp = GetShortFromUshort(data2[3]) / 100.0d; //准直镜温度
                        // Pressures use tenths. Example: 523 gives 52.3.
                        DataSource.Data_CavPre = GetShortFromUshort(data2[4]) / 10.0d; //腔体压力
                        DataSource.Data_CutPre = GetShortFromUshort(data2[5]) / 10.0d; //切割头压力
                        DataSource.Data_DewTemp = GetShortFromUshort(data2[6]) / 100.0d; //露点温度

                        // Zeroed on every successful data read.
                        CommunicationData.Source.FrameMonitorData = 0;

                    }));
                    return true;
                }
                catch (Exception)
                {
                }
                tryTime++;
            }
            // False only during the connection handshake, where CreateModBusRtuConnection logs one
            // combined error instead.
            if (showLog)
            {
                LogHelper.Error(Properties.Resources._485读取界面显示数据出错);
            }
            return false;
        }

        /// <summary>
        /// 读取状态信息
        /// </summary>
        private bool GetState(bool showLog = true)
        {
            int tryTime = 0;
            while(tryTime < TryTime)
            {
                try
                {
                    // Registers 0 to 4 hold type, voltages and a 32-bit AI value. Registers 10 and
                    // 11 hold the fault word and the IO word.
                    var data1 = Read(0, 5);
                    var data2 = Read(10, 2);
                    FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataSource.Type = data1[0]; //类型
                        DataSource.MV = data1[1]; //伺服电压
                        DataSource.WV = data1[2]; //水冷系统电压
                        // Same low-word-first order as the positions in GetData.
                        DataSource.AI = GetInt32FromTwoUshorts(data1[4], data1[3]); //伺服电机AI值

                        DataSource.ALM = data2[0]; //设备故障
                        DataSource.IO = data2[1]; //设备IO状态

                        var str = UshortToBinary(data2[0]);
                        // str is 16 characters with the most significant bit first, so index 6 is
                        // bit 9. Example: ALM 0x0200 gives "0000001000000000", and str[6] is '1',
                        // so the result is 1.
                        DataSource.Data_DownIns = str[6] - '0'; //下板滤芯状态
                    }));
                    return true;
                }
                catch (Exception)
                {
                }
                tryTime++;
            }
            if (showLog)
            {
                LogHelper.Error(Properties.Resources._485读取状态信息出错);
            }
            return false;
        }

        /// <summary>
        /// 读取预设阈值
        /// </summary>
        private bool GetConfig(bool showLog = true)
        {
            // While IsConfigSetting is set, the thresholds are not reread, and the values held in
            // DataSource stay as they are.
            if(DataSource.IsConfigSetting)
            {
                return true;
            }

            int tryTime = 0;
            while (tryTime < TryTime)
            {
                try
                {
                    // Four separate transactions, each followed by a 100 ms pause, so a successful
                    // read takes at least 400 ms.
                    var data1 = Read(12, 1);
                    var data2 = Read(20, 10);
                    var data3 = Read(43, 1);
                    var data4 = Read(52, 1);
                    FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() => {
                        DataSource.Config_Offset = GetShortFromUshort(data1[0]) / 1000.0d; //焦点偏移
                        DataSource.Config_UpTmp = GetShortFromUshort(data2[0]) / 100.0d; //上板端温度
                        DataSource.Config_DownTmp = GetShortFromUshort(data2[1]) / 100.0d; //下板端温度
                        DataSource.Config_FcsTmp = GetShortFromUshort(data2[2]) / 100.0d; //透镜温度
                        DataSource.Config_ColTmp = GetShortFromUshort(data2[3]) / 100.0d; //准直镜温度
                        DataSource.Config_CavPre = GetShortFromUshort(data2[4]) / 10.0d; //腔体压力
                        DataSource.Config_CutPre = GetShortFromUshort(data2[5]) / 10.0d; //切割头压力
                        // Not read from the device. It is copied from the upper board temperature
                        // just assigned.
                        DataSource.Config_Tmp = DataSource.Config_UpTmp; //温度阈值,取上板端温度
                        DataSource.Config_TempRise = GetShortFromUshort(data2[6]) / 100.0d; //温升阈值
                        DataSource.Config_TRiseProm = GetShortFromUshort(data2[7]) / 100.0d; //温升预警
                        DataSource.Config_TempProm = GetShortFromUshort(data2[8]) / 100.0d; //温度预警
                        DataSource.Config_ColProm = GetShortFromUshort(data2[9]) / 100.0d; //准直镜温度预警
                        // Any nonzero register value becomes true.
                        DataSource.ForbiddenDewTempDiffAlarm = Convert.ToBoolean(data3[0]); //禁止上板端和下板端压差低报警
                        DataSource.DewTempLimit = GetShortFromUshort(data4[0]) / 100.0d; //上板端和露点温度差值阈值

                        // Set only after every register above was read successfully, and only once
                        // the dispatched action runs.
                        DataSource.IsConfigInitialized = true;
                    }));
                    return true;
                }
                catch (Exception)
                {
                }
                tryTime++;
            }
            if (showLog)
            {
                LogHelper.Error(Properties.Resources._485读取阈值出错);
            }
            return false;
        }

        /// <summary>
        /// 阈值设置
        /// </summary>
        /// <param name="offset">焦点偏移</param>
        /// <param name="uptmp">上板端温度</param>
        /// <param name="downtmp">下板端温度</param>
        /// <param name="fcstmp">透镜温度</param>
        /// <param name="coltmp">准直镜温度</param>
        /// <param name="temprise">温升阈值</param>
        /// <param name="triseprom">温升预警</param>
        /// <param name="tempprom">温度预警</param>
        /// <param name="colprom">矫直镜温度预警</param>
        /// <param name="cavpre">腔体压力阈值</param>
        /// <param name="dewdiffalarm">禁止上板端温度与露点温度差压报警</param>
        /// <param name="dewlimit">上板端温度与露点温度差值限值</param>
        public bool SetConfig(double offset, double uptmp, double downtmp, double fcstmp, double coltmp, double temprise, double triseprom, double tempprom, double colprom, double cavpre, bool dewdiffalarm, double dewlimit)
        {
            int tryTime = 0;
            while (tryTime < TryTime)
            {
                try
                {
                    // Example: an offset of 1.5 becomes 1500, and -0.25 becomes -250 stored as
                    // 0xFF06.
                    WriteSingle(12, GetUShortFromDouble(offset * 1000.0d)); //焦点偏移
                    // Fills registers 20 to 24, with cavity pressure last to match GetConfig's
                    // index 4. Register 25, read back as cutting head pressure, is not written.
                    WriteMultiple(20, new ushort[] { GetUShortFromDouble(uptmp * 100.0d), GetUShortFromDouble(downtmp * 100.0d), GetUShortFromDouble(fcstmp * 100.0d), GetUShortFromDouble(coltmp * 100.0d), GetUShortFromDouble(cavpre * 10.0d) }); //上板端温度~阈值设置~腔体压力
                    // Registers 26 to 29 match GetConfig's data2 indices 6 to 9.
                    WriteMultiple(26, new ushort[] { GetUShortFromDouble(temprise * 100.0d), GetUShortFromDouble(triseprom * 100.0d), GetUShortFromDouble(tempprom * 100.0d), GetUShortFromDouble(colprom * 100.0d) });//温升阈值~温度预警~矫直镜温度预警
                    WriteSingle(43, Convert.ToUInt16(dewdiffalarm)); //禁止上板端温度与露点温度差压报警
                    WriteSingle(52, GetUShortFromDouble(dewlimit * 100.0d)); //上板端温度与露点温度差值
                    // A throw from any write restarts the whole sequence from register 12, so
                    // earlier registers may be written more than once. Nothing is read back before
                    // returning true.
                    Thread.Sleep(500);
                    return true;
                }
                catch
                {
                }
                tryTime++;
            }
            // Logged unconditionally, since this method has no showLog switch.
            LogHelper.Error(Properties.Resources._485写入阈值出错);
            return false;
        }

        public void SetConfigCommand(double offset, double uptmp, double downtmp, double fcstmp, double coltmp, double temprise, double triseprom, double tempprom, double colprom, double cavpre, bool forbiddendewdiffalarm, double dewlimit)
        {
            // The Func type must match SetConfig's signature. The object array boxes the doubles
            // and the bool in parameter order for DynamicInvoke in the polling loop.
            var tuple = new Tuple<Delegate, object[]>(new Func<double, double, double, double, double, double, double, double, double, double, bool, double, bool>(SetConfig), new object[] { offset, uptmp, downtmp, fcstmp, coltmp, temprise, triseprom, tempprom, colprom, cavpre, forbiddendewdiffalarm, dewlimit });
            BackgroundQueue.Enqueue(tuple);
        }

        /// <summary>
        /// 读取用户参数1
        /// </summary>
        public bool GetDeveloperParamRead(bool showLog = true)
        {
            int tryTime = 0;
            while (tryTime < TryTime)
            {
                try
                {
                    // Registers 30 to 39 hold five low and high pairs, copied raw without
                    // conversion.
                    var data1 = Read(30, 10);
                    FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataSource.LowDeveloperParam1 = data1[0]; //用户参数下
                        DataSource.HighDeveloperParam1 = data1[1]; //用户参数上
                        DataSource.LowDeveloperParam2 = data1[2]; //用户参数下
                        DataSource.HighDeveloperParam2 = data1[3]; //用户参数上
                        DataSource.LowDeveloperParam3 = data1[4]; //用户参数下
                        DataSource.HighDeveloperParam3 = data1[5]; //用户参数上
                        DataSource.LowDeveloperParam4 = data1[6]; //用户参数下
                        DataSource.HighDeveloperParam4 = data1[7]; //用户参数上
                        DataSource.LowDeveloperParam5 = data1[8]; //用户参数下
                        DataSource.HighDeveloperParam5 = data1[9]; //用户参数上
                    }));
                    return true;
                }
                catch (Exception)
                {
                }
                tryTime++;
            }
            if (showLog)
            {
                LogHelper.Error(Properties.Resources._485读取用户参数1出错);
            }
            return false;
        }

        /// <summary>
        /// 读取用户参数2
        /// </summary>
        private bool GetDeveloperParamWrite(bool showLog = true)
        {
            // While IsDeveloperParamSetting is set, this returns true without reading, including
            // when SetDeveloperParamWrite calls it.
            if (DataSource.IsDeveloperParamSetting)
            {
                return true;
            }

            int tryTime = 0;
            while (tryTime < TryTime)
            {
                try
                {
                    var data1 = Read(40, 7);
                    FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataSource.OpticalRatio = data1[0]; //Z轴光学倍率
                        // Integer division drops the remainder. Example: 10000 gives 10, and 10500
                        // also gives 10.
                        DataSource.LeadScrew = data1[1] / 1000; //Z轴丝杆螺距，厂家设置为10mm
                        DataSource.FocusPowerOnBack = data1[2]; //聚焦参数设置为开机回待机
                        DataSource.DeveloperParamEditable1 = data1[3]; //厂家可编辑变量1
                        DataSource.StrayLightAlarmSensitivity = data1[4]; //杂散光报警灵敏比设置，20-30
                        DataSource.DeveloperParamEditable2 = data1[5]; //厂家可编辑变量2
                        DataSource.DeveloperParamEditable3 = data1[6]; //厂家可编辑变量3
                    }));
                    return true;
                }
                catch
                {
                }
                tryTime++;
            }
            if (showLog)
            {
                LogHelper.Error(Properties.Resources._485读取用户参数2出错);
            }
            return false;
        }

        /// <summary>
        /// 写入用户参数
        /// </summary>
        private bool SetDeveloperParamWrite(int opticalRatio, int leadScrew, int focusPowerOnBack, int developerParam1, int strayLightAlarmSensitivity, int developerParam2, int developerParam3)
        {
            int tryTime = 0;
            while (tryTime < TryTime)
            {
                try
                {
                    // Registers 40 to 46. leadScrew is multiplied by 1000, so 10 is sent as 10000,
                    // and values above 65 no longer fit in 16 bits. Other arguments are truncated
                    // to their low 16 bits.
                    WriteMultiple(40, new ushort[] { (ushort)opticalRatio, (ushort)(leadScrew * 1000), (ushort)focusPowerOnBack, (ushort)developerParam1, (ushort)strayLightAlarmSensitivity, (ushort)developerParam2, (ushort)developerParam3 });
                    // Rereads the block to refresh DataSource and returns that result directly. A
                    // failed reread therefore ends the method without using the outer retries.
                    return GetDeveloperParamWrite();
                }
                catch
                {
                }
                tryTime++;
            }
            // Reached only when every WriteMultiple attempt threw, yet it logs the read-error
            // resource.
            LogHelper.Error(Properties.Resources._485读取用户参数2出错);
            return false;
        }

        public void SetDeveloperParamWriteCommand(int opticalRatio, int leadScrew, int focusPowerOnBack, int developerParam1, int strayLightAlarmSensitivity, int developerParam2, int developerParam3)
        {
            var tuple = new Tuple<Delegate, object[]>(new Func<int, int, int, int, int, int, int, bool>(SetDeveloperParamWrite), new object[] { opticalRatio, leadScrew, focusPowerOnBack, developerParam1, strayLightAlarmSensitivity, developerParam2, developerParam3 });
            BackgroundQueue.Enqueue(tuple);
        }

        /// <summary>
        /// 读取指定地址数据
        /// </summary>
        private ushort[] Read(ushort startAddress, ushort numberOfPoints)
        {
            // Function 3, holding registers, always addressed to slave 1.
            var ret = Master.ReadHoldingRegisters(slaveAddress: 1, startAddress: startAddress, numberOfPoints: numberOfPoints);
            // Every transaction is followed by this 100 ms pause, which sets the minimum duration
            // of each Get and Set.
            Thread.Sleep(100);
            return ret;
        }

        /// <summary>
        /// 写入指定地址数据
        /// </summary>
        private void WriteSingle(ushort registerAddress, ushort value)
        {
            Master.WriteSingleRegister(slaveAddress: 1, registerAddress: registerAddress, value: value);
            Thread.Sleep(100);
        }

        private void WriteMultiple(ushort startAddress, ushort[] data)
        {
            Master.WriteMultipleRegisters(slaveAddress: 1, startAddress: startAddress, data: data);
            Thread.Sleep(100);
        }

        /// <summary>
        /// 转二进制数据
        /// </summary>
        private ushort GetUShortFromDouble(double value)
        {
            // The value is rounded to the nearest whole number, and values outside -32768 to 32767
            // do not stay in range. A negative value yields its 16-bit two's complement bits. For
            // example, -1234 becomes 1111101100101110, which is 64302.
            var str = Convert.ToString((short)Math.Round(value), 2); //16位的2进制数值字符串
            // Parsing the bit string back gives the same 16 bits as an unsigned value. Example:
            // 12.5 °C × 100 = 1250 stays 1250. Math.Round rounds midpoints to even, so 2.5 becomes
            // 2.
            return Convert.ToUInt16(str, 2); //转ushort
        }

        /// <summary>
        /// 读取和寄存器负数形式写入的short类型数（看似ushort类型实则还是负数）
        /// </summary>
        private short GetShortFromUshort(ushort value)
        {
            // Example: 65336 gives "1111111100111000", which Convert.ToInt16 reads as two's
            // complement -200. Values below 0x8000 come back unchanged.
            var str = Convert.ToString(value, 2); //16位的2进制数值字符串
            return Convert.ToInt16(str, 2); //转short
        }

        /// <summary>
        /// 转序列
        /// </summary>
        private int GetInt32FromTwoUshorts(ushort high, ushort low)
        {
            // Each half is padded to four hex digits, giving eight in total, and an eight-digit
            // string with the top bit set parses as negative. Example: high 0xFFFF and low 0xFC18
            // give "FFFFFC18", which is -1000.
            string data = Convert.ToString(high, 16).PadLeft(4, '0') + Convert.ToString(low, 16).PadLeft(4, '0');
            return Convert.ToInt32(data, 16);
        }

        /// <summary>
        /// 转换成2进制
        /// </summary>
        private string UshortToBinary(ushort value)
        {
            // The padding fixes the length at 16, so index 0 is always bit 15 and index 15 is bit
            // 0.
            return Convert.ToString(value, 2).PadLeft(16, '0');
        }
    }
}
