using System;
using System.IO;

namespace SVM.Entities
{
    /// <summary>
    /// Appends time-stamped lines to SVM.log beside the program; workers write from several threads.
    /// </summary>
    public class ActionLogger
    {
        public static ActionLogger Instance { get; } = new ActionLogger();

        public string FilePath { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SVM.log");

        public void Write(string message)
        {
            lock (this)
                File.AppendAllText(FilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
        }
    }
}
