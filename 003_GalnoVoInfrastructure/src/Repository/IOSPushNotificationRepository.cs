using GalnoVo.Common.Model;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Net;
using System.Text;

namespace GalnoVo.Infrastructure.Repository
{
    public class IOSPushNotificationRepository
    {
        /// <summary>
        /// Posts the push message as JSON to the iOS push gateway named by the appSetting
        /// IOSPushUrl. Returns true when the gateway answers with a 2xx status; any other answer or
        /// failure is logged and returns false.
        /// </summary>
        public bool IOSPushNotification(PushNotificationModel objPush)
        {
            try
            {
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(objPush));
                var request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["IOSPushUrl"]);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = body.Length;
                // A redirect is not followed, so it counts as not accepted.
                request.AllowAutoRedirect = false;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                // GetResponse throws a WebException for 4xx and 5xx answers.
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    int status = (int)response.StatusCode;
                    return status >= 200 && status < 300;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ErrorLog("IOSPushNotificationRepository.cs", "IOSPushNotification", objPush);
                return false;
            }
        }
    }
}
