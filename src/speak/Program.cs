/*
 * Speaks command-line text aloud on the default audio device through System.Speech. It scans the
 * installed voices once and then picks one by priority. A voice named "Microsoft Sam" speaks the
 * first argument. Otherwise a Polish voice speaks the second argument, or the first if only one is
 * given. Otherwise an English voice speaks the first argument. If no voice matches, or anything
 * throws, it prints an error line instead.
 */
using System;
using System.Speech.Synthesis;

namespace speak
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            try
            {
                // Only an empty argument list is rejected, and any arguments after the second are
                // ignored.
                if (args.Length == 0)
                {
                    Console.WriteLine("Usage: speak <english> <polish>");
                    return;
                }
                SpeechSynthesizer speechSynthesizer = new SpeechSynthesizer();
                speechSynthesizer.SetOutputToDefaultAudioDevice();
                string samVoice = null;
                string polishVoice = null;
                string englishVoice = null;
                // If several Polish or several English voices are installed, the last one
                // enumerated wins, because each match overwrites the variable. Sam is tested
                // first, so it is never recorded as the English voice.
                foreach (InstalledVoice installedVoice in speechSynthesizer.GetInstalledVoices())
                {
                    if (installedVoice.VoiceInfo.Name == "Microsoft Sam")
                    {
                        samVoice = "Microsoft Sam";
                        continue;
                    }
                    else if (installedVoice.VoiceInfo.Culture.TwoLetterISOLanguageName == "pl")
                    {
                        polishVoice = installedVoice.VoiceInfo.Name;
                        continue;
                    }
                    else if (installedVoice.VoiceInfo.Culture.TwoLetterISOLanguageName == "en")
                    {
                        englishVoice = installedVoice.VoiceInfo.Name;
                        continue;
                    }
                }
                // Sam outranks Polish even when a Polish voice is also installed.
                if (samVoice != null)
                {
                    speechSynthesizer.SelectVoice(samVoice);
                    speechSynthesizer.Speak(args[0]);
                    return;
                }
                if (polishVoice != null)
                {
                    speechSynthesizer.SelectVoice(polishVoice);
                    if (args.Length >= 2)
                    {
                        speechSynthesizer.Speak(args[1]);
                        return;
                    }
                    else
                    {
                        speechSynthesizer.Speak(args[0]);
                        return;
                    }
                }
                else if (englishVoice != null)
                {
                    speechSynthesizer.SelectVoice(englishVoice);
                    speechSynthesizer.Speak(args[0]);
                    return;
                }
                Console.WriteLine("Error: no voices");
            }
            catch (Exception ex)
            {
                // Concatenation calls the exception's ToString, so the type, message and stack
                // trace are all printed.
                Console.WriteLine("Error: " + ex);
            }
        }
    }
}
