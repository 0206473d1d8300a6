using EMLoggerOp;
namespace LaserHeadMonitor
{
    /// <summary>
    /// Maps log levels to EMLogger calls; the colour used in the log box comes from the called
    /// method, not the level name.
    /// </summary>
    class LogHelper
    {
        /// <summary>
        /// 记录程序信息操作,消息颜色-蓝色
        /// </summary>
        /// <param name="msg">信息描述</param>
        public static void Info(string msg)
        {
            // Info is sent through the deactivated-warning call.
            EMLogger.LogMachineWarnDeactive(msg);
        }

        /// <summary>
        /// 记录警告操作,消息颜色-白色
        /// </summary>
        /// <param name="msg">警告描述</param>
        public static void Warn(string msg)
        {
            // Warnings are sent as system-operation info.
            EMLogger.LogInfoSystemOperation(msg);
        }

        /// <summary>
        /// 记录错误操作,消息颜色 - 红色
        /// </summary>
        /// <param name="msg">错误描述</param>
        public static void Error(string msg)
        {
            EMLogger.LogMachineWarn(msg);
        }
    }
}
