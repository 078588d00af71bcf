/*
 * Runs one upload per background job and records its progress in the shared queue list. The job
 * argument pairs an index into GlobalVariables.QueueList with two paths: element 0 is the local
 * file and element 1 is the remote key passed to UploadToCloud. Column 4 of that row moves through
 * "Uploading" to "Done" or "Failed", and a failed pair is put back on GlobalVariables.UploadQueue.
 */
using SVM.API;
using SVM.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SVM.BackgroundWorkers
{
    public class UploadBackgroundWorker : BackgroundWorker
    {
        /// <summary>
        /// Holds the current job, so the completion handler can still find the row when the job
        /// failed and no Result is available.
        /// </summary>
        public KeyValuePair<int, string[]> filepaths;
        private System.ComponentModel.IContainer components;
        public HuaweiObsAPI huaweiCloud = new HuaweiObsAPI();
        public UploadBackgroundWorker()
        {
            DoWork += UploadBackgroundWorker_DoWork;
            RunWorkerCompleted += UploadBackgroundWorker_RunWorkerCompleted;
            WorkerReportsProgress = true;
        }

        private void UploadBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (e != null)
            {
                filepaths = (KeyValuePair<int, string[]>)e.Argument;
            }

            // Result is set before the upload, so a successful run always carries the pair back to
            // the completion handler.
            e.Result = filepaths;

            GlobalVariables.QueueList[filepaths.Key].SubItems[4].Text = "Uploading";
            if (!huaweiCloud.UploadToCloud(filepaths.Value[0], filepaths.Value[1]))
            {
                // Throwing makes the worker report the failure through e.Error instead of
                // e.Result.
                throw new Exception("Failed to upload to cloud");
            }
        }

        private void UploadBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reading e.Result when Error is set would throw, so the failure path uses the
            // filepaths field instead.
            if (e.Error != null)
            {
                GlobalVariables.QueueList[filepaths.Key].SubItems[4].Text = "Failed";
                GlobalVariables.UploadQueue.Add(filepaths.Key, filepaths.Value);
            }
            else
            {
                if (e.Result != null)
                {
                    filepaths = (KeyValuePair<int, string[]>)e.Result;
                    GlobalVariables.QueueList[filepaths.Key].SubItems[4].Text = "Done";
                }
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is non-null only after InitializeComponent has run.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
