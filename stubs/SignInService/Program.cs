// Stands in for the account (sign-in) web service: runs AccountService on loopback until the process is stopped.
using System;
using System.Threading;

namespace SignInService
{
    public static class Program
    {
        /// <summary>The port: the first argument, else SIGNIN_SERVICE_PORT, else 8021 (RestAPI's default address).</summary>
        public static void Main(string[] args)
        {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SIGNIN_SERVICE_PORT");
            var service = new AccountService(string.IsNullOrEmpty(setting) ? 8021 : int.Parse(setting));
            service.Start();
            Console.WriteLine("Sign-in service stand-in on " + service.BaseAddress);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
