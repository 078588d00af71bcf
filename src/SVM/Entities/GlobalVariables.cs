/*
 * Process-wide shared state. It holds the folder paths beside the program for incoming and
 * processed request files, and the request, queue-row, upload and terminal collections that the
 * main window and the download workers read and write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SVM.API;

namespace SVM.Entities
{
    public static class GlobalVariables
    {
        public static string RequestFolderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Requests");
        public static string ProcessedFolderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Processed");
        public static List<RequestDetails> Requestlist = new List<RequestDetails>();
        /// <summary>Downloaded clips waiting for upload: queue row, then [local file, object path].</summary>
        public static Dictionary<int, string[]> UploadQueue = new Dictionary<int, string[]>();
        /// <summary>
        /// A row's place in this list plus one is the request's NVRRequestInfo.index, and
        /// SubItems[4] of the row holds its status text, such as Failed or Done.
        /// </summary>
        public static List<ListViewItem> QueueList = new List<ListViewItem>();
        public static List<TerminalSettings> TerminalList = new List<TerminalSettings>();
    }
}
