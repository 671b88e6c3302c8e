/*
 * Each case copies every data file except one into a fresh temporary folder and makes that folder
 * the working directory. It then starts the demo and expects the printed report for the missing
 * file and an exit request. The finally block closes the sync thread, restores the old working
 * directory and only then deletes the folder.
 */
using System;
using System.IO;
using Harkkatyo.src;
using Xunit;

namespace Harkkatyo.Tests
{
    public class StartErrorTests
    {
        [Theory]
        [InlineData("moon.png", "could not load moon.png!!!")]
        [InlineData("latestpolka3.ogg", "BASS_ERROR_FILEOPEN")]
        [InlineData("syncdata.txt", "Could not find file")]
        public void AMissingDataFileIsReportedAndTheProgramExits(string missing, string report)
        {
            string home = Directory.GetCurrentDirectory();
            string folder = Path.Combine(Path.GetTempPath(), "harkkatyo-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            // Copies from the data folder beside the test assembly, which can still be found after
            // the working directory changes.
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
            {
                if (Path.GetFileName(file) != missing)
                {
                    File.Copy(file, Path.Combine(folder, "data", Path.GetFileName(file)));
                }
            }
            try
            {
                Directory.SetCurrentDirectory(folder);
                using (CapturedConsole console = new CapturedConsole())
                {
                    TestDemo demo = new TestDemo();
                    demo.Begin();

                    Assert.Contains(report, console.Text);
                    Assert.True(demo.ExitRequested);
                }
            }
            finally
            {
                MusicManager.CloseSyncThread();
                Directory.SetCurrentDirectory(home);
                Directory.Delete(folder, true);
            }
        }
    }
}
