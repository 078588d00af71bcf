// Stand-in for Huawei's OBS SDK, which NuGet does not serve here: the members that SVM calls.
// PutObject really sends the file with an HTTP PUT to Endpoint/bucket/key (no request signing)
// and throws when the answer is not a success.
using System;
using System.IO;
using System.Net;
using OBS.Model;

namespace OBS
{
    public class ObsConfig
    {
        public string Endpoint { get; set; }
    }

    public class ObsClient
    {
        private readonly ObsConfig config;

        public ObsClient(string accessKeyId, string secretAccessKey, ObsConfig obsConfig)
        {
            config = obsConfig;
        }

        public PutObjectResponse PutObject(PutObjectRequest request)
        {
            var web = (HttpWebRequest)WebRequest.Create(config.Endpoint.TrimEnd('/') + "/" + request.BucketName + "/" + request.ObjectKey);
            web.Method = "PUT";
            var body = File.ReadAllBytes(request.FilePath);
            web.ContentLength = body.Length;
            using (var stream = web.GetRequestStream())
                stream.Write(body, 0, body.Length);
            // GetResponse throws a WebException for any answer that is not a success.
            using (var response = (HttpWebResponse)web.GetResponse())
                return new PutObjectResponse { StatusCode = response.StatusCode };
        }
    }
}

namespace OBS.Model
{
    public class PutObjectRequest
    {
        public string BucketName { get; set; }
        public string ObjectKey { get; set; }
        public string FilePath { get; set; }
    }

    public class PutObjectResponse
    {
        public HttpStatusCode StatusCode { get; set; }
    }
}
