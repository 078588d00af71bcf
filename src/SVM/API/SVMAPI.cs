using Newtonsoft.Json;
using RestSharp;
using SVM.Entities;
using System;
using System.Collections.Generic;

namespace SVM.API
{
    public class SVMAPI
    {
        public string hostname = CredentialSettings.Instance.SVMAPIHostName;
        /// <summary>
        /// Appended directly after the host, so a non-empty value needs its own leading slash.
        /// </summary>
        public string route = "";


        /// <summary>
        /// Uses 10 second connect and read/write timeouts. The parsed list stays local to this
        /// method; callers get only true or false. Status codes other than 200 are logged and give
        /// false.
        /// </summary>
        public bool GetBranchAndTerminalInfo()
        {
            var client = new RestClient($"http://{hostname}{route}");
            client.Timeout = 10000;
            client.ReadWriteTimeout = 10000;
            var request = new RestRequest();
            request.Method = Method.GET;

            var response = client.Execute(request);
            string responseContent = response.Content;
            var status = response.StatusCode;

            if (status == System.Net.HttpStatusCode.OK)
            {
                List<BranchListDetails> responseData = new List<BranchListDetails>();
                try
                {
                    // The terminals field must be a single JSON object here; an array in its place
                    // makes deserialization throw, which is caught below.
                    responseData = JsonConvert.DeserializeObject<List<BranchListDetails>>(responseContent);
                }

                catch(Exception ex)
                {
                    ActionLogger.Instance.Write("Unable to Deserialize Branch list ERROR => " + ex.Message + " RESPONSE => "+ responseContent);
                    return false;
                }
                return true;
            }

            ActionLogger.Instance.Write($"Failed to get Branch And Terminal Info to SVM API. CODE => {status}");
            return false;
        }
    }

    public class RequestDetails
    {
        [JsonProperty("event_id")]
        public ActionEvents event_id { get; set; }

        [JsonProperty("or_number")]
        public string or_number { get; set; }

        [JsonProperty("start_time")]
        public DateTime start_time { get; set; }

        [JsonProperty("end_time")]
        public DateTime end_time { get; set; }

        [JsonProperty("branch_id")]
        public string branch_id { get; set; }

        [JsonProperty("terminal_number")]
        public string terminal_number { get; set; }
    }

    public class BranchListDetails
    {
        [JsonProperty("branch_id")]
        public int branch_id { get; set; }

        [JsonProperty("branch_name")]
        public string branch_name { get; set; }

        /// <summary>
        /// Null for a branch that is not deleted.
        /// </summary>
        [JsonProperty("deleted_at")]
        public DateTime? deleted_at { get; set; }

        [JsonProperty("terminals")]
        public TerminalListDetails terminals { get; set; }
    }
    public class TerminalListDetails
    {
        [JsonProperty("terminal_number")]
        public int terminal_number { get; set; }

        [JsonProperty("deleted_at")]
        public DateTime? deleted_at { get; set; }
    }
}
