/*
 * Runs the built programs as child processes with a shell-script espeak-ng placed first on their
 * PATH. The voice list is fed in through the VOICES variable, and whatever the program asks to be
 * said is captured in a log beside the script. Each Run call makes a new temp directory, so logs
 * never carry over between calls. Assertions read either the program's stdout or that log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class ProgramTests
{
    private const string Sam = "5 en --/M Microsoft_Sam sam\n";
    private const string Polish = "5 pl --/F Polish zlw/pl\n";
    /// <summary>
    /// Age 70 maps to Senior, and the sixth column is ignored because only columns 0 to 4 are read.
    /// </summary>
    private const string English = "2 en-gb 70/M English_(Great_Britain) gmw/en (en 2)\n";

    // Runs a built program with a fake espeak-ng first on its PATH: it lists the given voices and
    // records what it is asked to say. Returns what the program printed and what was said.
    private static (string Output, string Said) Run(string voices, string keys, string file, params string[] args)
    {
        string fake = Path.Combine(Directory.CreateTempSubdirectory().FullName, "espeak-ng");
        // For --voices the script prints a header, which GetInstalledVoices skips, then VOICES
        // exactly as given; any other call appends its arguments joined by spaces, so speaking
        // "Hello" with voice file sam logs "-v sam Hello".
        File.WriteAllText(fake, "#!/bin/sh\nif [ \"$1\" = --voices ]; then echo Pty Language Age/Gender VoiceName File; printf %s \"$VOICES\"; else echo \"$*\" >> \"$0.log\"; fi\n");
        File.SetUnixFileMode(fake, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        // The working directory is the test output folder, so dotnet finds speak.dll and
        // SampleSynthesis.dll by relative name.
        var start = new ProcessStartInfo(file, args) { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
        start.Environment["PATH"] = Path.GetDirectoryName(fake) + ":" + start.Environment["PATH"];
        start.Environment["VOICES"] = voices;
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(keys);
            // Closing stdin gives the program end of input, so its reads from stdin cannot block
            // the test.
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (output, File.Exists(fake + ".log") ? File.ReadAllText(fake + ".log") : "");
        }
    }

    private static (string Output, string Said) Speak(string voices, params string[] args) =>
        Run(voices, "", "dotnet", new[] { "speak.dll" }.Concat(args).ToArray());

    [Fact]
    public void SampleSynthesisListsTheInstalledVoices()
    {
        // Console.ReadKey needs a terminal: script gives the program one, and the two keys.
        string output = Run(Polish + English, "ab", "script", "-qec", "dotnet SampleSynthesis.dll", "/dev/null").Output;
        // "--" fails int.TryParse, so Age stays NotSet.
        Assert.Contains("Name:Polish - pl, Gender:Female, Age:NotSet", output);
        Assert.Contains("Name:English (Great Britain) - en-gb, Gender:Male, Age:Senior", output);
        Assert.Contains("Press any key to exit", output);
    }

    [Fact]
    public void SpeakPicksSamThenPolishThenEnglish()
    {
        Assert.Equal("-v sam Hello\n", Speak(Polish + Sam, "Hello", "Cześć").Said);
        Assert.Equal("-v zlw/pl Cześć\n", Speak(English + Polish, "Hello", "Cześć").Said);
        Assert.Equal("-v zlw/pl Hello\n", Speak(Polish, "Hello").Said);
        Assert.Equal("-v gmw/en Hello\n", Speak(English, "Hello", "Cześć").Said);
        Assert.Equal("Error: no voices\n", Speak("5 de --/M German gmw/de\n", "Hello").Output);
        // "!!" is not a culture name, so new CultureInfo in GetInstalledVoices throws, and the
        // program's error line names that exception.
        Assert.StartsWith("Error: System.Globalization.CultureNotFoundException", Speak("5 !! --/M Bad bad\n", "Hello").Output);
        Assert.Equal("Usage: speak <english> <polish>\n", Speak(English).Output);
    }
}
