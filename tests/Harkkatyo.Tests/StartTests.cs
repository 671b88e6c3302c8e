/*
 * Checks how the program starts: the console asks whether to run fullscreen or in a window before
 * any window opens. One test calls Main by reflection and feeds it an unknown answer. The other
 * runs the built program as a separate process on a virtual X display, reads its window size with
 * X tools and sends Escape to end it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Harkkatyo.src;
using Xunit;

namespace Harkkatyo.Tests
{
    public class StartTests
    {
        [Fact]
        public void AnUnknownAnswerPrintsUnknownAndOpensNoWindow()
        {
            MethodInfo main = typeof(Demo).Assembly.GetType("Ohjelma").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            TextReader input = Console.In;
            // Answers 3, which is neither of the choices offered.
            Console.SetIn(new StringReader("3\n"));
            try
            {
                using (CapturedConsole console = new CapturedConsole())
                {
                    // The string array is wrapped in an object array because Invoke takes Main's
                    // argument list and Main's one parameter is a string[].
                    main.Invoke(null, new object[] { new string[0] });

                    Assert.Contains("Fullscreen 1", console.Text);
                    Assert.Contains("Unknown...", console.Text);
                    Assert.DoesNotContain("selected", console.Text);
                }
            }
            finally
            {
                Console.SetIn(input);
            }
        }

        /// <summary>
        /// The program as a user starts it, in a window on a virtual X display (Xvfb, xdotool and xwininfo).
        /// </summary>
        [Fact]
        public void AnswerTwoOpensA600x480WindowAndEscapeEndsTheProgramWithZero()
        {
            using (Process xvfb = Start("Xvfb", "-displayfd 1 -nolisten tcp -screen 0 800x600x24", null))
            {
                // With -displayfd 1, Xvfb writes its display number to standard output once it is
                // ready, so reading this line also waits for the server.
                string display = ":" + xvfb.StandardOutput.ReadLine();
                // DOTNET_HOST_PATH, when set, names the dotnet executable that runs the tests;
                // otherwise dotnet is looked up on the path.
                Process demo = Start(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", "Harkkatyo.dll", display);
                try
                {
                    demo.StandardInput.WriteLine("2");
                    string window = "";
                    string size = "";
                    Stopwatch waited = Stopwatch.StartNew();
                    while (size != "600x480" && waited.Elapsed.TotalSeconds < 60 && !demo.HasExited)
                    {
                        Thread.Sleep(250);
                        // The anchored pattern matches only a window titled exactly Harkkatyo;
                        // several ids may come back, one per line, and the first is used.
                        window = Output("xdotool", "search --name ^Harkkatyo$", display).Trim();
                        if (window.Length > 0)
                        {
                            Match m = Regex.Match(Output("xwininfo", "-id " + window.Split('\n')[0], display), @"Width: (\d+)\s+Height: (\d+)");
                            size = m.Groups[1].Value + "x" + m.Groups[2].Value;
                        }
                    }
                    Assert.Equal("600x480", size);

                    // Escape is held for 0.3 s so the program's per-frame keyboard poll sees it
                    // down; a press and release between two frames would go unseen.
                    Output("xdotool", "windowfocus --sync " + window.Split('\n')[0] + " keydown Escape sleep 0.3 keyup Escape", display);

                    Assert.True(demo.WaitForExit(30000), "the program did not end on Escape");
                    string printed = demo.StandardOutput.ReadToEnd();
                    Assert.Contains("Windowed selected.", printed);
                    Assert.Contains("Closing app...", printed);
                    Assert.Contains("Bye...", printed);
                    Assert.Equal(0, demo.ExitCode);
                }
                finally
                {
                    if (!demo.HasExited)
                    {
                        // Kill(true) ends the program's whole process tree.
                        demo.Kill(true);
                    }
                    xvfb.Kill();
                }
            }
        }

        private static Process Start(string file, string arguments, string display)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            info.WorkingDirectory = AppContext.BaseDirectory;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            if (display != null)
            {
                info.Environment["DISPLAY"] = display;
            }
            return Process.Start(info);
        }

        private static string Output(string file, string arguments, string display)
        {
            using (Process process = Start(file, arguments, display))
            {
                // Reading all output before WaitForExit keeps a full pipe from stalling the child
                // process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
