/*
 * Sends push notifications by routing each PushNotificationModel to an iOS or Android sender
 * chosen by its deviceType, either for one message or for a list sent one after another. Both
 * methods catch and log any exception and report the outcome as a bool, which stays false when
 * nothing was sent.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System.Data.SqlClient;
using System.Collections.Generic;
using System;

namespace GalnoVo.Infrastructure.Repository
{
    public class PushNotificationRepository : IPushNotifcation
    {
        public bool sendPushNotification(PushNotificationModel objPush)
        {
            bool flag = false;
            try
            {
                // Backslashes are removed from the caller's own model before dispatch; a null
                // message throws here and ends up logged with a false result.
                objPush.message = objPush.message.Replace("\\", "");
                // Type 1 goes to iOS and 2 to Android; any other value sends nothing and returns
                // false.
                if (objPush.deviceType == 1)
                {
                    flag = new IOSPushNotificationRepository().IOSPushNotification(objPush);
                }
                else if (objPush.deviceType == 2)
                {
                    flag = new AndroidPushNotificationRespository().AndroidPushNotification(objPush);
                }
            }
            catch (Exception objExc)
            {
                objExc.Message.ErrorLog("PushNotificationRepository.cs", "sendPushNotification", objPush);
            }
            return flag;
        }
        public bool sendPushNotification(List<PushNotificationModel> request)
        {
            bool flag = false;
            try
            {
                // Unlike the single overload, these messages keep their backslashes. flag is
                // overwritten only for items of type 1 or 2, so the result reflects the last such
                // item alone; an empty list returns false.
                foreach (PushNotificationModel push in request)
                {

                    if (push.deviceType == 1)
                    {
                        flag = new IOSPushNotificationRepository().IOSPushNotification(push);
                    }
                    else if (push.deviceType == 2)
                    {
                        flag = new AndroidPushNotificationRespository().AndroidPushNotification(push);
                    }
                    /////wait after one iteration
                    System.Threading.Thread.Sleep(6);
                }
            }
            catch (Exception objExc)
            {
                // An exception from any item stops the remaining items and is logged together with
                // the whole list.
                objExc.Message.ErrorLog("PushNotificationRepository.cs", "sendPushNotification", request);
            }
            return flag;
        }
    }
}
