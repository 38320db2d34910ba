/*
 * Waits for a key press, prints the description, gender and age of each voice that System.Speech
 * reports as installed, then waits for another key before exiting.
 */
using System.Linq;
using System.Speech.Synthesis;

namespace SampleSynthesis
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            System.Console.WriteLine("Now, press any key to see all the installed voice on your computer...");
            System.Console.ReadKey();

            using (var speechSynthesizer = new SpeechSynthesizer())
            {
                // Select is deferred, so the voice list is read during the foreach, still inside
                // the using block before the synthesizer is disposed.
                var infoVoices = speechSynthesizer.GetInstalledVoices().Select(v => v.VoiceInfo);

                foreach (var voice in infoVoices)
                    System.Console.WriteLine("Name:{0}, Gender:{1}, Age:{2}", voice.Description, voice.Gender, voice.Age);
            }

            System.Console.WriteLine("Press any key to exit");
            System.Console.ReadKey();
        }
    }
}
