using LaserHeadMonitor.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using WebSocketSharp;

namespace LaserHeadMonitor
{
    class ClientHelper
    {
        /// <summary>
        /// Built during type initialization, so the first use of ClientHelper already attempts a
        /// connection to the saved address.
        /// </summary>
        public static ClientHelper GlobalClientHelper = new ClientHelper(CommunicationData.SaveSource.IP, CommunicationData.SaveSource.Port, CommunicationData.Source);
        /// <summary>
        /// Replaced by WebConnect when the saved address no longer matches its Url.
        /// </summary>
        WebSocket webSocket = null;

        /// <summary>
        /// Set by Close and polled by the worker loop. Once true, the loop exits and closes the
        /// socket.
        /// </summary>
        bool ForcedClose = false;

        /// <summary>
        /// These request texts are sent verbatim. Replies are recognized in GetConfig by their
        /// "reported" type marker, not by which request was sent.
        /// </summary>
        public string GetConfigCommand = "{\"type\":\"getconfig\"}";

        public string GetSerialCommand = "{\"type\":\"idconfig\"}";

        public string GetWifiCommand = "{\"type\":\"wificonfig\"}";

        public string GetStateCommand = "{\"find\":1}";

        public string GetAlarmInfoCommand = "{\"find\":2}";

        /// <summary>
        /// Marks that an open was logged, so OnClose and OnError each log a disconnect only once
        /// per connection.
        /// </summary>
        bool isConnect = false;


        /// <summary>
        /// Target of every parsed reply. For the static instance this is CommunicationData.Source,
        /// the same object OnClose and OnError reset.
        /// </summary>
        DataSource DataSource;

        public ClientHelper(string ip, int port, DataSource dataSource)
        {
            // GetWifiIP runs before CreateWebSocket so HttpIp is already set if OnOpen fires
            // during the first Connect and builds the HTTP server.
            DataSource = dataSource;

            GetWifiIP();
            CreateWebSocket(ip, port);
        }

        /// <summary>
        /// First IPv4 address of an active Wi-Fi adapter. It stays null when there is none.
        /// </summary>
        string HttpIp;
        EMHttpServer _httpServer;
        /// <summary>
        /// Created on the first open, restarted on later opens and stopped on close or error.
        /// </summary>
        public EMHttpServer HttpServer
        {
            get
            {
                return _httpServer;
            }
            set
            {
                _httpServer = value;
            }
        }

        void CreateWebSocket(string ip, int port)
        {
            var webPath = string.Format("ws://{0}:{1}", ip, port);
            CreateWebSocket(webPath);
        }
        /// <summary>
        /// 通讯线程
        /// </summary>
        public void RunClientHelperProccess()
        {
            while (ForcedClose == false)
            {
                // Only the Closed state triggers a reconnect; Connecting, Open and Closing all
                // fall through to the queue. The saved IP and port are read on every pass, so a
                // changed setting is used at the next reconnect.
                if (State == WebSocketState.Closed)
                    WebConnect(CommunicationData.SaveSource.IP, CommunicationData.SaveSource.Port);
                else
                {
                    // Each item pairs a delegate with its argument array. DynamicInvoke calls it
                    // on this loop's thread, and a null item is skipped.
                    var task = BackgroundQueue.Dequeue();
                    task?.Item1.DynamicInvoke(task.Item2);
                }
            }

            try
            {
                // Reached only after Close has set ForcedClose.
                webSocket.Close();
            }
            catch (Exception ex)
            {
                LogHelper.Error($"{Properties.Resources.Wifi断开连接出错} {Properties.Resources.信息}" + ex.Message);
            }
        }

        private void OnOpen(object sender, EventArgs e)
        {
            // BeginInvoke runs this block later on the UI thread, so the 100 ms sleeps between the
            // four requests pause that thread. These requests use WebSend directly and skip the
            // queue.
            FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() =>
            {
                SendGetSerialCommand();
                Thread.Sleep(100);
                SendGetWifiCommand();
                Thread.Sleep(100);
                SendGetConfigCommand();
                Thread.Sleep(100);
                SendGetStateCommand();
                FloatingWindow.GlobalInst.IsConnect = true;
            }));

            // Set on the socket's event thread, possibly before the queued UI block has run.
            isConnect = true;
            LogHelper.Info(Properties.Resources.连接成功);

            // The first open creates the server on HttpIp; later opens restart the existing one.
            if (HttpServer == null)
                HttpServer = new EMHttpServer(HttpIp);
            else
                HttpServer.Start();
        }
        private void OnClose(object sender, CloseEventArgs e)
        {
            FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() =>
            {
                FloatingWindow.GlobalInst.IsConnect = false;
                CommunicationData.Source.ResetWarningAndOverData();
            }));
            // Pending queued commands are discarded, so nothing queued for a dropped connection is
            // sent after a reconnect. OnError does not clear the queue.
            BackgroundQueue.ClearQueue();
            if (isConnect)
            {
                isConnect = false;
                LogHelper.Info(Properties.Resources.连接断开);
            }

            // The server exists only after at least one successful open, hence the null check.
            HttpServer?.Stop();
        }
        private void OnError(object sender, ErrorEventArgs e)
        {
            FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() =>
            {
                FloatingWindow.GlobalInst.IsConnect = false;
                CommunicationData.Source.ResetWarningAndOverData();
            }));
            if (isConnect)
            {
                isConnect = false;
                LogHelper.Info(Properties.Resources.连接错误);
            }

            HttpServer?.Stop();
        }
        private void OnMessage(object sender, MessageEventArgs e)
        {
            FloatingWindow.GlobalInst.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Both the reset and the parsing run on the UI thread, so incoming data reaches
                // DataSource from that thread only.
                CommunicationData.Source.FrameMonitorData = 0;//fps

                Translate(e.Data);
            }));
        }

        /// <summary>
        /// Values must already be scaled and rounded to the device's integer units;
        /// SendSetConfigCommand does that. Numbers are formatted with the invariant culture, so
        /// the JSON keeps a decimal point.
        /// </summary>
        public string SetConfig(double offset, double uptmp, double downtmp, double fcstmp, double coltmp, double temprise, double triseprom, double tempprom, double colprom, double cavpre, bool dewdiffalarm, double dewlimit)
        {
            // Keys go out in a fixed order, ending with "hum" for dewlimit and "humalm" as 0 or 1
            // from the bool. For example, offset 500 and uptmp 4567 produce
            // {"offset":500,"uptmp":4567,...,"humalm":1}.
            string aCommand = "{" + string.Format(CultureInfo.InvariantCulture, "\"offset\":{0},\"uptmp\":{1},\"downtmp\":{2},\"fcstmp\":{3},\"coltmp\":{4},", offset, uptmp, downtmp, fcstmp, coltmp) + string.Format(CultureInfo.InvariantCulture, "\"temprise\":{0},\"triseprom\":{1},\"tempprom\":{2},\"colprom\":{3},\"cavpre\":{4},", temprise, triseprom, tempprom, colprom, cavpre) + string.Format(CultureInfo.InvariantCulture, "\"hum\":{0},\"humalm\":{1}", dewlimit, Convert.ToInt16(dewdiffalarm)) + "}";

            return aCommand;
        }

        public string SetSerialCommand(string id)
        {
            // JsonConvert.ToString quotes and escapes the id, so quotes or backslashes in it keep
            // the JSON well formed. The same holds for ssid and pass below.
            string aCommand = "{" + "\"id\":" + JsonConvert.ToString(id) + "}";

            return aCommand;
        }

        public string SetWifiCommand(string id, string password)
        {
            string aCommand = "{" + "\"ssid\":" + JsonConvert.ToString(id) + "," + "\"pass\":" + JsonConvert.ToString(password) + "}";

            return aCommand;
        }

        public string SetAlmMask(string stateName)
        {
            // stateName is inserted unquoted, so the caller must pass text that is already a JSON
            // value, such as a number.
            string aCommand = "{" + $"\"almmask\":" + stateName + "}";

            return aCommand;
        }

        public void SendGetConfigCommand()
        {
            WebSend(GetConfigCommand);
        }

        public void SendSetConfigCommand(double offset, double uptmp, double downtmp, double fcstmp, double coltmp, double temprise, double triseprom, double tempprom, double colprom, double cavpre, bool forbiddendewdiffalarm, double dewlimit)
        {
            // Scales to the head's integer units: offset ×1000, cavpre ×10, and the temperature,
            // rise, prom and dew values ×100. GetConfig divides by the same factors. For example,
            // offset 0.5 becomes 500, and cavpre 1.25 gives 12.5, which Math.Round makes 12 by
            // round-half-to-even.
            Send(SetConfig(Math.Round(offset * 1000), Math.Round(uptmp * 100), Math.Round(downtmp * 100), Math.Round(fcstmp * 100), Math.Round(coltmp * 100), Math.Round(temprise * 100), Math.Round(triseprom * 100), Math.Round(tempprom * 100), Math.Round(colprom * 100), Math.Round(cavpre * 10), forbiddendewdiffalarm, Math.Round(dewlimit * 100)));
            // After the pause the stored config is read back. GetConfig drops that reply while
            // DataSource.IsConfigSetting is true.
            Thread.Sleep(500);
            SendGetConfigCommand();
        }

        public void SendGetSerialCommand(bool needBackgroundQueue = false)
        {
            // true routes the request through the worker queue, the same path set commands take;
            // false sends it at once on the calling thread.
            if (needBackgroundQueue)
            {
                Send(GetSerialCommand);
            }
            else
                WebSend(GetSerialCommand);
        }

        public void SendSetSerialCommand(string id)
        {
            Send(SetSerialCommand(id));
            Thread.Sleep(500);
            // The read-back is queued, like the SetSerialCommand it follows.
            SendGetSerialCommand(true);
        }

        public void SendGetWifiCommand(bool needBackgroundQueue = false)
        {
            if (needBackgroundQueue)
            {
                Send(GetWifiCommand);
            }
            else
                WebSend(GetWifiCommand);
        }

        public void SendSetWifiCommand(string id, string password)
        {
            Send(SetWifiCommand(id, password));
            Thread.Sleep(500);
            SendGetWifiCommand(true);
        }


        public void SendGetStateCommand(bool needBackgroundQueue = false) 
        {
            if (needBackgroundQueue)
            {
                Send(GetStateCommand);
            }
            else
                WebSend(GetStateCommand);
        }

        public void SendSetAlmMask(string stateName)
        {
            Send(SetAlmMask(stateName));
        }

        public void SendGetAlarmInfoCommand()
        {
            WebSend(GetAlarmInfoCommand);
        }


        public void SendUpdateFirmwareCommand(string id, string ip, int port, string filename)
        {
            var aCommand = "{" + $"\"{id}\":" + "\"" + $"http://{ip}:{port}/{filename}" + "\"" + "}";

            Send(aCommand);
        }
        public void Translate(string msg)
        {
            // The order matters: typed replies are tried first, then firmware results, and
            // anything else is treated as telemetry. Each parser returns false on an exception, so
            // a malformed typed reply falls through to the later parsers.
            if (GetConfig(msg))
            {
                return;
            }
            else if (GetUpdateFirmwareMsg(msg))
            {
                return;
            }
            else
            {
                GetData(msg);
                return;
            }
        }
        void GetData(string msg)
        {
            try
            {
                //{"reported":{"focalPos":0,"followPos":0,"grax":0,"gray":0,"graz":0,"uptmp":20000,"downtmp":20000,"coltmp":20000,"fcstmp":20000,"hum":0,"cavpre":0.5,"cutpre":0}}
                Dictionary<string, Dictionary<string, string>> data = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(msg);

                // A message without "reported" is ignored without logging.
                if (data.ContainsKey("reported"))
                {
                    Dictionary<string, string> reported = data["reported"];

                    if (reported.ContainsKey("uptmp"))
                    {
                        // Telemetry values are stored unscaled, unlike the config values in
                        // GetConfig. Keys absent from a message keep their previous values.
                        DataSource.Data_UpTmp = Convert.ToDouble(reported["uptmp"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("coltmp"))
                    {
                        DataSource.Data_ColTmp = Convert.ToDouble(reported["coltmp"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("fcstmp"))
                    {
                        DataSource.Data_FcsTmp = Convert.ToDouble(reported["fcstmp"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("downtmp"))
                    {
                        DataSource.Data_DownTmp = Convert.ToDouble(reported["downtmp"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("hum"))
                    {
                        // The "hum" key feeds the dew temperature.
                        DataSource.Data_DewTemp = Convert.ToDouble(reported["hum"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("cavpre"))
                    {
                        DataSource.Data_CavPre = Convert.ToDouble(reported["cavpre"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("cutpre"))
                    {
                        DataSource.Data_CutPre = Convert.ToDouble(reported["cutpre"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("grax"))
                    {
                        DataSource.Data_GraX = Convert.ToDouble(reported["grax"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("gray"))
                    {
                        DataSource.Data_GraY = Convert.ToDouble(reported["gray"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("graz"))
                    {
                        DataSource.Data_GraZ = Convert.ToDouble(reported["graz"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("focalPos"))
                    {
                        DataSource.Data_FocalPos = Convert.ToDouble(reported["focalPos"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("followPos"))
                    {
                        DataSource.Data_FollowPos = Convert.ToDouble(reported["followPos"], CultureInfo.InvariantCulture);
                    }
                    if (reported.ContainsKey("downins"))
                    {
                        // Parsed with the current culture. A non-integer such as "1.5" throws;
                        // fields assigned above keep their new values and the error is logged.
                        DataSource.Data_DownIns = Convert.ToInt32(reported["downins"]);
                    }
                    if (reported.ContainsKey("sldins"))
                    {
                        DataSource.Data_Sldins = Convert.ToInt32(reported["sldins"]);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"{Properties.Resources.Wifi读取界面显示信息出错} {Properties.Resources.信息}：" + ex.Message);
            }
        }
       
        bool GetConfig(string msg)
        {
            try
            {
                // Markers must match exactly, with no whitespace and with the trailing comma. The
                // reply's other fields are then read as top-level keys of the same message.
                string systemDefaultConfigMsg = "\"reported\":{\"type\":\"config\"},";
                string systemDefaultIdConfigMsg = "\"reported\":{\"type\":\"idconfig\"},";
                string systemDefaultWifiConfigMsg = "\"reported\":{\"type\":\"wificonfig\"},";
                string systemDefaultFindMsg = "\"reported\":{\"type\":\"find\"},";
                string systemDefaultAlmInfoMsg = "\"reported\":{\"type\":\"alminfo\"},";
                if (msg.Contains(systemDefaultConfigMsg))
                {
                    if (DataSource.IsConfigSetting)
                    {
                        // While a config edit is in progress, config replies are consumed but
                        // discarded, so the values being edited are not overwritten.
                        return true;
                    }
                    Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(msg);

                    if (data.ContainsKey("offset"))
                    {
                        // Reverses the send scaling: a stored 1234 reads back as offset 1.234.
                        DataSource.Config_Offset = Convert.ToDouble(data["offset"]) / 1000;
                    }
                    if (data.ContainsKey("uptmp"))
                    {
                        DataSource.Config_UpTmp = Convert.ToDouble(data["uptmp"]) / 100;
                        DataSource.Config_Tmp = DataSource.Config_UpTmp;//地址40013的寄存器
                    }
                    if (data.ContainsKey("downtmp"))
                    {
                        DataSource.Config_DownTmp = Convert.ToDouble(data["downtmp"]) / 100;
                    }
                    if (data.ContainsKey("fcstmp"))
                    {
                        DataSource.Config_FcsTmp = Convert.ToDouble(data["fcstmp"]) / 100;
                    }
                    if (data.ContainsKey("coltmp"))
                    {
                        DataSource.Config_ColTmp = Convert.ToDouble(data["coltmp"]) / 100;
                    }
                    if (data.ContainsKey("cavpre"))
                    {
                        DataSource.Config_CavPre = Convert.ToDouble(data["cavpre"]) / 10;
                    }
                    if (data.ContainsKey("cutpre"))
                    {
                        DataSource.Config_CutPre = Convert.ToDouble(data["cutpre"]) / 10;
                    }
                    if (data.ContainsKey("temprise"))
                    {
                        DataSource.Config_TempRise = Convert.ToDouble(data["temprise"]) / 100;
                    }
                    if (data.ContainsKey("triseprom"))
                    {
                        DataSource.Config_TRiseProm = Convert.ToDouble(data["triseprom"]) / 100;
                    }
                    if (data.ContainsKey("tempprom"))
                    {
                        DataSource.Config_TempProm = Convert.ToDouble(data["tempprom"]) / 100;
                    }
                    if (data.ContainsKey("colprom"))
                    {
                        DataSource.Config_ColProm = Convert.ToDouble(data["colprom"]) / 100;
                    }
                    if (data.ContainsKey("hum"))
                    {
                        DataSource.DewTempLimit = Convert.ToDouble(data["hum"]) / 100;
                    }
                    if (data.ContainsKey("humalm"))
                    {
                        // The head may send the flag as the number 1 or the string "1".
                        DataSource.ForbiddenDewTempDiffAlarm = Convert.ToString(data["humalm"]) == "1";
                    }

                    // Set after any config reply has been applied, even one with none of the keys
                    // above.
                    DataSource.IsConfigInitialized = true;
                    return true;
                }
                else if (msg.Contains(systemDefaultIdConfigMsg))
                {
                    Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(msg);

                    if (data.ContainsKey("id"))
                    {
                        DataSource.Config_Serial = Convert.ToString(data["id"]);
                    }

                    return true;
                }
                else if (msg.Contains(systemDefaultWifiConfigMsg))
                {
                    Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(msg);

                    if (data.ContainsKey("wifi"))
                    {
                        DataSource.Config_WifiState = Convert.ToString(data["wifi"]);
                    }
                    if (data.ContainsKey("ssid"))
                    {
                        DataSource.Config_WifiId = Convert.ToString(data["ssid"]);
                    }
                    if (data.ContainsKey("pass"))
                    {
                        DataSource.Config_WifiPassword = Convert.ToString(data["pass"]);
                    }

                    return true;
                }
                else if (msg.Contains(systemDefaultFindMsg))
                {
                    Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(msg);

                    if (data.ContainsKey("ALM"))
                    {
                        // Every key is optional. A value that cannot be converted throws, and the
                        // catch logs it and returns false.
                        DataSource.ALM = Convert.ToInt32(data["ALM"]);
                    }
                    if (data.ContainsKey("IO"))
                    {
                        DataSource.IO = Convert.ToInt32(data["IO"]);
                    }
                    if (data.ContainsKey("Type"))
                    {
                        DataSource.Type = Convert.ToInt32(data["Type"]);
                    }
                    if (data.ContainsKey("AI"))
                    {
                        DataSource.AI = Convert.ToDouble(data["AI"]);
                    }
                    if (data.ContainsKey("mv"))
                    {
                        DataSource.MV = Convert.ToInt32(data["mv"]);
                    }
                    if (data.ContainsKey("WV"))
                    {
                        DataSource.WV = Convert.ToInt32(data["WV"]);
                    }
                    if (data.ContainsKey("EV"))
                    {
                        DataSource.EV = Convert.ToInt32(data["EV"]);
                    }
                    if (data.ContainsKey("D1"))
                    {
                        DataSource.D1 = Convert.ToUInt32(data["D1"]);
                    }
                    if (data.ContainsKey("D2"))
                    {
                        DataSource.D2 = Convert.ToUInt32(data["D2"]);
                    }
                    if (data.ContainsKey("D3"))
                    {
                        DataSource.D3 = Convert.ToUInt32(data["D3"]);
                    }
                    if (data.ContainsKey("D4"))
                    {
                        DataSource.D4 = Convert.ToUInt32(data["D4"]);
                    }
                    if (data.ContainsKey("D5"))
                    {
                        DataSource.D5 = Convert.ToUInt32(data["D5"]);
                    }

                    return true;
                }
                else if (msg.Contains(systemDefaultAlmInfoMsg))
                {
                    // The "reported" object is stripped so every remaining top-level value is an
                    // integer list. Otherwise deserializing into List<int> would fail on that
                    // object.
                    string systemAlmInfoMsg = msg.Replace(systemDefaultAlmInfoMsg, "");
                    Dictionary<string, List<int>> data = JsonConvert.DeserializeObject<Dictionary<string, List<int>>>(systemAlmInfoMsg);
                    
                    if (data.ContainsKey("node"))
                    {                        
                        // "node" needs at least 4 entries and "code" at least 20. A shorter list
                        // throws, the fields assigned before it keep their values, and the message
                        // then falls through to the later parsers.
                        DataSource.AlarmCount_UpTmp = data["node"][0];
                        DataSource.AlarmCount_DownTmp = data["node"][1];
                        DataSource.AlarmCount_FcsTmp = data["node"][2];
                        DataSource.AlarmCount_Historical = data["node"][3];
                    }
                    if (data.ContainsKey("code"))
                    {
                        DataSource.Data_HistoricalAlarm0 = data["code"][0];
                        DataSource.Data_HistoricalAlarm1 = data["code"][1];
                        DataSource.Data_HistoricalAlarm2 = data["code"][2];
                        DataSource.Data_HistoricalAlarm3 = data["code"][3];
                        DataSource.Data_HistoricalAlarm4 = data["code"][4];
                        DataSource.Data_HistoricalAlarm5 = data["code"][5];
                        DataSource.Data_HistoricalAlarm6 = data["code"][6];
                        DataSource.Data_HistoricalAlarm7 = data["code"][7];
                        DataSource.Data_HistoricalAlarm8 = data["code"][8];
                        DataSource.Data_HistoricalAlarm9 = data["code"][9];
                        DataSource.Data_HistoricalAlarm10 = data["code"][10];
                        DataSource.Data_HistoricalAlarm11 = data["code"][11];
                        DataSource.Data_HistoricalAlarm12 = data["code"][12];
                        DataSource.Data_HistoricalAlarm13 = data["code"][13];
                        DataSource.Data_HistoricalAlarm14 = data["code"][14];
                        DataSource.Data_HistoricalAlarm15 = data["code"][15];
                        DataSource.Data_HistoricalAlarm16 = data["code"][16];
                        DataSource.Data_HistoricalAlarm17 = data["code"][17];
                        DataSource.Data_HistoricalAlarm18 = data["code"][18];
                        DataSource.Data_HistoricalAlarm19 = data["code"][19];

                    }

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Returning false passes the message on to GetUpdateFirmwareMsg and GetData.
                LogHelper.Error($"{Properties.Resources.Wifi读取阈值出错} {Properties.Resources.信息}：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 此方法表明从laserhead上收到的消息是否为固面更新信息
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        bool GetUpdateFirmwareMsg(string msg)
        {
            try
            {
                string systemDefaultUpdateMsg = "\"reported\":{\"type\":\"updata\"},";
                // The "updata" spelling in both the marker and the key must match what the head
                // sends.
                if (msg.Contains(systemDefaultUpdateMsg))
                {

                    Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(msg);

                    if (data.ContainsKey("updata"))
                    {
                        // Only the exact strings "success" and "fail" change the message. Any
                        // other value still clears IsFirmwareUpdating.
                        if (data["updata"].Equals("success"))
                            FloatingWindow.GlobalInst.FirmwareUpdatingMsg = Properties.Resources.固件更新成功;
                        else if (data["updata"].Equals("fail"))
                            FloatingWindow.GlobalInst.FirmwareUpdatingMsg = Properties.Resources.固件更新失败;

                        FloatingWindow.GlobalInst.IsFirmwareUpdating = false;
                    }
                    else
                        return false;
                    return true;

                }
                else
                    return false;

            }
            catch (Exception)
            {
                // Failures here are swallowed without logging.
                return false;
            }
        }
        public WebSocketState State
        {
            get
            {
                // The worker loop compares this with Closed to decide when to reconnect.
                return webSocket.ReadyState;
            }
        }

        void CreateWebSocket(string webPath)
        {
            webSocket = new WebSocket(webPath);
            // Handlers are attached before Connect, so events raised by the first connection
            // attempt are received.
            webSocket.OnOpen += OnOpen;
            webSocket.OnClose += OnClose;
            webSocket.OnError += OnError;
            webSocket.OnMessage += OnMessage;
            webSocket.Connect();
        }

        void WebConnect(string ip, int port)
        {
            try
            {
                string path = string.Format("ws://{0}:{1}", ip, port);
                // The socket is rebuilt only when the saved address differs from the current Url;
                // otherwise the same socket reconnects.
                if (webSocket.Url != new Uri(path))
                    CreateWebSocket(path);

                webSocket.Connect();
            }
            catch (Exception ex)
            {
                LogHelper.Error($"{Properties.Resources.Wifi创建连接出错} {Properties.Resources.信息}：" + ex.Message);
            }
        }
        void Send(string msg)
        {
            // Wraps WebSend and its argument so the worker loop's DynamicInvoke calls WebSend(msg)
            // on the loop thread.
            Tuple<Delegate, object[]> pParameters = new Tuple<Delegate, object[]>(new Action<string>(WebSend), new object[] { msg });

            BackgroundQueue.Enqueue(pParameters);
        }

        void WebSend(string msg)
        {
            try
            {
                // A failed send is logged and not retried.
                webSocket.Send(msg);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"{Properties.Resources.Wifi发送消息出错} {Properties.Resources.信息}：" + ex.Message);
            }
        }

        public void Close()
        {
            try
            {
                // Only sets the flag. The socket is closed by RunClientHelperProccess when its
                // loop next checks the flag, so nothing closes it if that loop is not running.
                ForcedClose = true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"{Properties.Resources.Wifi断开连接出错} {Properties.Resources.信息}：" + ex.Message);
            }
        }


        /// <summary>
        /// Takes the first IPv4 unicast address of the first active Wi-Fi adapter and returns at
        /// once. HttpIp is left unchanged when none is found.
        /// </summary>
        private void GetWifiIP()
        {
            NetworkInterface[] nets = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface item in nets)
            {
                if (
                    item.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 && 
                    item.OperationalStatus == OperationalStatus.Up
                    )
                {
                    IPInterfaceProperties ip = item.GetIPProperties();
                    var addrs = ip.UnicastAddresses;
                    foreach (var address in addrs)
                    {
                        if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            HttpIp = address.Address.ToString();
                            return;
                        }
                    }
                }
            }
        }
    }
}
