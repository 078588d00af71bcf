/*
 * Uploads a local file to an object-storage bucket. The endpoint, keys and bucket are copied from
 * CredentialSettings.Instance when an instance is constructed, so later settings changes need a
 * new instance.
 */
using OBS;
using OBS.Model;
using SVM.Entities;
using System;

namespace SVM.API {
    public class HuaweiObsAPI
    {
        public string endpoint = CredentialSettings.Instance.S3HostName;
        public string accessKey = CredentialSettings.Instance.S3AccessKey;
        public string secretKey = CredentialSettings.Instance.S3SecretKey;
        public string bucketName = CredentialSettings.Instance.S3BucketName;

        /// <summary>
        /// Builds a new client on each call; nothing is cached between uploads.
        /// </summary>
        public ObsClient InitializeConfiguration()
        {
            var config = new ObsConfig();
            config.Endpoint = endpoint;

            return new ObsClient(accessKey, secretKey, config);
        }


        /// <summary>
        /// Puts every object under the "demo/" prefix, so "2024/a.zip" is stored as
        /// "demo/2024/a.zip". Any exception, from building the client or from the request, is
        /// logged and turned into a false return.
        /// </summary>
        public bool UploadToCloud(string filepath, string S3filepath)
        {
            try
            {
                ActionLogger.Instance.Write("Started uploading to cloud " + filepath);
                ObsClient obsClient = InitializeConfiguration();

                PutObjectRequest request = new PutObjectRequest()
                {
                    BucketName = bucketName,
                    ObjectKey = "demo/" + S3filepath,
                    FilePath = filepath
                };

                PutObjectResponse response = obsClient.PutObject(request);
                ActionLogger.Instance.Write($"File Successfully Uploaded to Cloud {bucketName} => Status Code {response.StatusCode}");
                return true;
            }
            catch (Exception ex)
            {
                ActionLogger.Instance.Write("Error Occur when Uploading File => "+filepath+ " ERROR => " + ex.Message);
                return false;
            }
        }
    }
}
