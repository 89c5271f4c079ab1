/*
 * Posts feedback text to homeURL + "feedback/" + gameName on a thread-pool task. SendFeedback
 * blocks for up to 2000 ms and then reports the outcome if it is done; otherwise Update reports it
 * on a later frame. Send returns null on success and an error message otherwise.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Common.Managers
{
    public class FeedbackManager : Manager
    {
        private const int sendWaitMilliseconds = 2000;

        private static readonly HttpClient client = new HttpClient();

        private Task<string> sending;

        public void SendFeedback(string text)
        {
            ConnectionInfoManager connectionInfo = Manager.Get<ConnectionInfoManager>();
            string url = connectionInfo.homeURL + "feedback/" + connectionInfo.gameName;

            sending = Task.Run(() => Send(url, text));
            // Wait returns as soon as the task completes or when 2000 ms have passed, whichever
            // comes first. A later SendFeedback overwrites sending, so an earlier task that has
            // not finished is never reported.
            sending.Wait(sendWaitMilliseconds);
            ReportSending();
        }

        private void Update()
        {
            ReportSending();
        }

        private void ReportSending()
        {
            if (sending == null || !sending.IsCompleted)
            {
                return;
            }

            if (sending.Result == null)
            {
                Debug.Log("Feedback sent.");
            }
            else
            {
                Debug.LogWarning("Couldn't send feedback: " + sending.Result);
            }
            // Clearing the task means each result is logged once.
            sending = null;
        }

        private static async Task<string> Send(string url, string text)
        {
            try
            {
                using (StringContent content = new StringContent(text ?? string.Empty, Encoding.UTF8, "text/plain"))
                using (HttpResponseMessage response = await client.PostAsync(url, content))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        // For example, a 500 response gives "server answered 500".
                        return "server answered " + (int)response.StatusCode;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
