using System;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Plays Unity's part: starts the scene object with the Launcher, then reads one command a line from
    /// standard input (see Driver) until its end. Options: --seed N, --language NAME, --intent ACTION.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--seed":
                        UnityEngine.Random.InitState(int.Parse(args[i + 1]));
                        break;
                    case "--language":
                        UnityEngine.Application.systemLanguage = Enum.Parse<SystemLanguage>(args[i + 1], true);
                        break;
                    case "--intent":
                        AndroidJavaObject.LaunchAction = args[i + 1];
                        break;
                }
            }
            var driver = new Driver();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                driver.Execute(line);
            }
        }
    }
}
