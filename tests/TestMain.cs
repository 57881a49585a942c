// The test program's entry point: xunit's console runner, then an immediate exit with its result, because
// Mono 6.8 aborts in its shutdown while a thread of the runner still waits on a timer.
using System;
using System.Runtime.InteropServices;

static class TestMain
{
    [DllImport("libc.so.6", EntryPoint = "_exit")]
    static extern void Exit(int status);

    static int Main(string[] args)
    {
        int result = Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
        Console.Out.Flush();
        Console.Error.Flush();
        Exit(result);
        return result;
    }
}
