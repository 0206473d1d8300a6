// Stand-in for the maker's EMParameter library, which no registry here serves: only the
// controller address that PLCBusHelper reads. Its default is this machine.
namespace EMParameter
{
    public class UserParamtersOp
    {
        public static UserParamtersOp GlobalUserParamterOp = new UserParamtersOp();

        /// <summary>
        /// Address of the controller's OPC UA server.
        /// </summary>
        public string strLinuxIP = "127.0.0.1";
    }
}
