// Stand-in for the Windows speech platform (System.Speech.Synthesis), which works on Windows
// alone: it holds only the members the programs call and hands the speech to espeak-ng.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace System.Speech.Synthesis
{
    public enum VoiceGender { NotSet, Male, Female, Neutral }

    public enum VoiceAge { NotSet = 0, Child = 10, Teen = 15, Adult = 30, Senior = 65 }

    public class VoiceInfo
    {
        public string Name { get; internal set; }
        public string Description { get; internal set; }
        public CultureInfo Culture { get; internal set; }
        public VoiceGender Gender { get; internal set; }
        public VoiceAge Age { get; internal set; }
        internal string File { get; set; }
    }

    public class InstalledVoice
    {
        public VoiceInfo VoiceInfo { get; internal set; }
    }

    public class SpeechSynthesizer : IDisposable
    {
        private VoiceInfo selectedVoice;

        // One voice per line of `espeak-ng --voices` after its header:
        // Pty, Language, Age/Gender, VoiceName (spaces as '_'), File, other languages.
        public IReadOnlyCollection<InstalledVoice> GetInstalledVoices()
        {
            var voices = new List<InstalledVoice>();
            foreach (string line in Run("--voices").Split('\n').Skip(1))
            {
                string[] columns = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (columns.Length < 5)
                    continue;
                string[] ageGender = columns[2].Split('/');
                string name = columns[3].Replace('_', ' ');
                int age;
                voices.Add(new InstalledVoice
                {
                    VoiceInfo = new VoiceInfo
                    {
                        Name = name,
                        Description = name + " - " + columns[1],
                        Culture = new CultureInfo(columns[1]),
                        Gender = ageGender[1] == "M" ? VoiceGender.Male : ageGender[1] == "F" ? VoiceGender.Female : VoiceGender.NotSet,
                        Age = !int.TryParse(ageGender[0], out age) ? VoiceAge.NotSet
                            : age < 15 ? VoiceAge.Child : age < 30 ? VoiceAge.Teen : age < 65 ? VoiceAge.Adult : VoiceAge.Senior,
                        File = columns[4]
                    }
                });
            }
            return voices;
        }

        public void SelectVoice(string name)
        {
            selectedVoice = GetInstalledVoices().Select(v => v.VoiceInfo).FirstOrDefault(v => v.Name == name)
                ?? throw new ArgumentException("No installed voice is named " + name, nameof(name));
        }

        // espeak-ng plays on the default audio device by itself, so there is nothing to switch.
        public void SetOutputToDefaultAudioDevice()
        {
        }

        /// <summary>
        /// Unlike System.Speech, which speaks with the default voice when none has been selected,
        /// this stub reads selectedVoice.File with no check, so a call before SelectVoice throws
        /// NullReferenceException.
        /// </summary>
        public void Speak(string text)
        {
            Run("-v", selectedVoice.File, text);
        }

        /// <summary>
        /// Empty in this stub, whereas System.Speech's Dispose releases the synthesizer's
        /// resources; here each espeak-ng process is already disposed inside Run.
        /// </summary>
        public void Dispose()
        {
        }

        private static string Run(params string[] arguments)
        {
            var startInfo = new ProcessStartInfo("espeak-ng", arguments) { RedirectStandardOutput = true };
            using (Process process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("espeak-ng exited with code " + process.ExitCode);
                return output;
            }
        }
    }
}
