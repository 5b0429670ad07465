using GalnoVo.Common.Model;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Net;

namespace GalnoVo.Infrastructure.Repository
{
    public class IOSPushNotificationRepository
    {
        /// <summary>
        /// Posts the push message to the iOS push gateway named by the appSetting IOSPushUrl.
        /// </summary>
        public bool IOSPushNotification(PushNotificationModel objPush)
        {
            return PostToGateway("IOSPushUrl", objPush);
        }

        /// <summary>
        /// Posts the push message as JSON to the gateway whose address the appSetting holds.
        /// Returns whether the gateway accepted it; a failure is logged and returns false.
        /// </summary>
        internal static bool PostToGateway(string urlSetting, PushNotificationModel objPush)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                    // UploadString throws a WebException for an answer that is not a success.
                    client.UploadString(ConfigurationManager.AppSettings[urlSetting], JsonConvert.SerializeObject(objPush));
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ErrorLog("IOSPushNotificationRepository.cs", urlSetting, objPush);
                return false;
            }
        }
    }
}
