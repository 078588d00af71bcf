using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SVM.Entities
{
    /// <summary>
    /// One POS terminal and its camera; the list is kept in TerminalSettings.json beside the program.
    /// </summary>
    public class TerminalSettings
    {
        public int TerminalNo { get; set; }
        public string CameraName { get; set; }
        /// <summary>The camera's 1-based place in the NVR's channel list.</summary>
        public int Camera { get; set; }

        public static string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TerminalSettings.json");

        public static void LoadSettings()
        {
            if (!File.Exists(FilePath))
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(new[]
                {
                    new TerminalSettings { TerminalNo = 1, CameraName = "Camera 1", Camera = 1 },
                    new TerminalSettings { TerminalNo = 2, CameraName = "IPCamera 1", Camera = 3 }
                }, Formatting.Indented));
            GlobalVariables.TerminalList = JsonConvert.DeserializeObject<List<TerminalSettings>>(File.ReadAllText(FilePath));
        }
    }
}
