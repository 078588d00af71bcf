using System;
using System.IO;

namespace SVM.Entities
{
    /// <summary>
    /// Where the NVR, the OBS bucket and the SVM API are; the defaults point at this machine.
    /// </summary>
    public class CredentialSettings : SettingsFile<CredentialSettings>
    {
        public string NVRHostname { get; set; } = "127.0.0.1";
        public string NVRPort { get; set; } = "8000";
        public string NVRUsername { get; set; } = "admin";
        public string NVRPassword { get; set; } = "admin";
        public string NVRVideoDirectoryPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Videos");
        public string S3HostName { get; set; } = "http://127.0.0.1:8642";
        public string S3AccessKey { get; set; } = "";
        public string S3SecretKey { get; set; } = "";
        public string S3BucketName { get; set; } = "svm";
        public string SVMAPIHostName { get; set; } = "127.0.0.1:8642/branches";
    }
}
