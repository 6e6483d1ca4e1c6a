/*
 * Checks the demo's loaded content and its Loader-to-Logo hand-over, then runs the separate
 * password generator through redirected standard input and output. That test reads and writes
 * lines in a fixed order, so each ReadLine must match the program's next line or the test blocks.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace dralaria.Tests
{
    public class StartTests
    {
        [Fact]
        public void DemoLoadsContentAndLoaderHandsOverToLogo()
        {
            using (var window = new DemoWindow())
            {
                // Non-zero handles show that the stream, the frame texture and the first greeting
                // were loaded during OnLoad.
                Assert.NotEqual(0, Content.Stream);
                Assert.NotEqual(0, Content.FrameTexture);
                Assert.NotEqual(0, Content.Greetings[0]);
                // Up to 30 frames of 0.1 s, stopping as soon as the scene leaves Loader. A Total
                // below 0.1 then means the clock restarted at the hand-over.
                for (int frame = 0; frame < 30 && dralaria.scene == Scenes.Loader; frame++)
                    window.Step(0.1);
                Assert.Equal(Scenes.Logo, dralaria.scene);
                Assert.True(Timing.Total < 0.1f);
            }
        }

        [Fact]
        public void PasswordGeneratorAnswersATypedLengthPromptsAgainOnANonNumberAndEndsWithItsInput()
        {
            // Every character of the 12-character password must appear in this set.
            const string baza = "1234567890qwertyuiopasdfghjklzxcvbnm!@#$%^&*(0-=+?:;-_QWERTYUIOPASDFGHJKLZXCVBNM";
            // The program is run under mono from beside the test assembly. Redirecting both
            // streams requires UseShellExecute to be false.
            var info = new ProcessStartInfo("mono", Path.Combine(Path.GetDirectoryName(typeof(StartTests).Assembly.Location), "passgen.exe"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using (Process process = Process.Start(info))
            {
                try
                {
                    // Expected sequence: a prompt, then the password, an empty line and the same
                    // prompt again. A non-number gets only the prompt back.
                    string prompt = process.StandardOutput.ReadLine();
                    process.StandardInput.WriteLine("12");
                    string password = process.StandardOutput.ReadLine();
                    Assert.Equal(12, password.Length);
                    Assert.All(password, c => Assert.Contains(c, baza));
                    Assert.Equal("", process.StandardOutput.ReadLine());
                    Assert.Equal(prompt, process.StandardOutput.ReadLine());
                    process.StandardInput.WriteLine("twelve");
                    Assert.Equal(prompt, process.StandardOutput.ReadLine());
                    // Closing stdin ends the program's input, and it must exit within 10 s.
                    process.StandardInput.Close();
                    Assert.True(process.WaitForExit(10000));
                }
                finally
                {
                    // If an assert fails first, the still-running process is killed so it does not
                    // outlive the test.
                    if (!process.HasExited)
                        process.Kill();
                }
            }
        }
    }
}
