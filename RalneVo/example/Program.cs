using System;
using RalneVo;

namespace RalneVoExample
{
    /// <summary>
    /// Requests a trialware registration key: RalneVoExample.exe &lt;ip&gt; &lt;appcode&gt; &lt;registration name&gt;
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: RalneVoExample.exe <ip> <appcode> <registration name>");
                return;
            }
            GALNERELTrialWareReq objTrialWareReq = new GALNERELTrialWareReq();
            string strKey = objTrialWareReq.get_RegistrationKeyEx(args[0], args[1], args[2]);
            if (string.IsNullOrEmpty(strKey))
            {
                Console.WriteLine("No registration key was given for " + args[2] + ".");
                return;
            }
            Console.WriteLine("Registration key: " + strKey);
        }
    }
}
