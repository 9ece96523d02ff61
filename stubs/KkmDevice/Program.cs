// Starts the register device stand-in: dotnet run --project stubs/KkmDevice -- PORT
using System;
using System.Threading;
using KkmDevice;

using (var device = new RegisterDevice(args.Length > 0 ? int.Parse(args[0]) : 54345, Console.Out))
{
    Console.WriteLine("Register device stand-in listens on 127.0.0.1:" + device.Port);
    Thread.Sleep(Timeout.Infinite);
}
