/*
 * Adapts a WebSocket.Send call to the Request<string> success-and-error callback shape. The
 * finished WWW becomes a timeout, an HTTP error or a success carrying the response text.
 */
using System;
using System.Text;
using UnityEngine;

namespace ZENVINIA
{
    public class WWWRequest : Request<string>
    {
        public string adress;
        public WWWForm wwwForm;

        public WWWRequest(string adress, WWWForm wwwForm, Action<string> SuccessHandler, ZENVINIAErrorDelegate ErrorHandler)
            :base(SuccessHandler, ErrorHandler)
        {
            this.adress = adress;
            this.wwwForm = wwwForm;
        }

        protected override void Send(RequestHandler<string> Callback)
        {
            WebSocket.Send(x => OnDone(x, Callback), adress, wwwForm);
        }

        protected virtual void OnDone(WWW www, RequestHandler<string> Callback)
        {
            // An unfinished WWW here means WebSocket stopped waiting after its ten-second limit.
            if (!www.isDone)
            {
                Callback(false, null, ErrorType.Timeout, "time limit for the request reached!");
            }
            else if (www.error != null)
            {
                // The response body is passed along with the error text.
                Callback(false, www.text, ErrorType.HTTP, www.error);
            }
            else
            {
                Callback(true, www.text, ErrorType.Timeout, www.error);
            }
        }

        public override string ToString()
        {
            string log = string.Empty;

            if (adress != null)
            {
                log += adress;
            }
            if (wwwForm != null)
            {
                // Logs at most the first 500 bytes of the form body, decoded as UTF-8.
                log += "\n" + Encoding.UTF8.GetString(wwwForm.data, 0, Mathf.Min(wwwForm.data.Length, 500));
            }

            return log;
        }
    }
}
