/*
 * Runs the console launcher in-process by loading the "launcher" assembly, invoking its entry
 * point with arguments, and capturing its exit code and standard output. The tests check the
 * encoded connect address, the fallback when arguments are blank, and exit code 99 when PATH is
 * empty.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class LauncherTests
{
    static (int Code, string Output) Run(params string[] args)
    {
        var entryPoint = Assembly.Load("launcher").EntryPoint!;
        var output = new StringWriter();
        var console = Console.Out;
        // Console.Out is process-wide, so the finally block restores it even when the entry point
        // throws.
        Console.SetOut(output);
        try
        {
            var code = (int)entryPoint.Invoke(null, new object[] { args })!;
            return (code, output.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    /// <summary>
    /// The count is compared before and after a run, so any temp page the launcher writes must also
    /// be deleted.
    /// </summary>
    static int TempPages() => Directory.GetFiles(Path.GetTempPath(), "tallelio_launch_*.html").Length;

    [Fact]
    public void ServerAndPasswordOpenTheAddressAndRemoveThePage()
    {
        var pages = TempPages();

        var (code, output) = Run("127.0.0.1:30120", "tajné heslo");

        Assert.Equal(0, code);
        // The colon becomes %3A, é becomes its UTF-8 bytes %C3%A9, and the space becomes %20.
        Assert.Contains("fivem://connect/127.0.0.1%3A30120?password=tajn%C3%A9%20heslo", output);
        Assert.Equal(pages, TempPages());
    }

    [Fact]
    public void BlankArgumentsFallBackToTheBuiltInServer()
    {
        var (code, output) = Run(" ", " ");

        Assert.Equal(0, code);
        Assert.EndsWith("fivem://connect/203.0.113.10", output.TrimEnd());
    }

    [Fact]
    public void NoOpenerPrintsAnErrorAndExits99()
    {
        var path = Environment.GetEnvironmentVariable("PATH");
        // PATH is emptied for the whole process, so the finally block must restore it.
        Environment.SetEnvironmentVariable("PATH", "");
        try
        {
            var (code, output) = Run("127.0.0.1:30120");

            Assert.Equal(99, code);
            Assert.Contains(Environment.NewLine + "Chyba: ", output);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }
}
