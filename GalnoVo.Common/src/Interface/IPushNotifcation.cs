/*
 * Declares push sending for a single PushNotificationModel or for a list of them, with each
 * overload returning a bool.
 */
using GalnoVo.Common.Model;
using System.Collections.Generic;

namespace GalnoVo.Common.Interface
{
    public interface IPushNotifcation
    {
        bool sendPushNotification(PushNotificationModel objPush);
        bool sendPushNotification(List<PushNotificationModel> request);
    }
}
