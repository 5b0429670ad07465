using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using GoogleMaps.LocationServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace GalnoVo.Infrastructure.Repository
{
    public class CommonMethods : ICommonMethods
    {
        /// <summary>
        /// Sends each mail as HTML through one SmtpClient. Host, port and sender come from the
        /// system.net/mailSettings section of the configuration. A mail that fails is logged and
        /// the rest are still sent.
        /// </summary>
        public void SendMails(List<EmailModel> mails)
        {
            if (mails == null)
            {
                return;
            }
            using (var client = new SmtpClient())
            {
                foreach (var mail in mails)
                {
                    Send(client, mail.userEmail, mail.subject, mail.body);
                }
            }
        }

        /// <summary>
        /// Sends one HTML mail; a failure is logged, not thrown.
        /// </summary>
        public void SendMails(string email, string subject, string body)
        {
            using (var client = new SmtpClient())
            {
                Send(client, email, subject, body);
            }
        }

        private static void Send(SmtpClient client, string email, string subject, string body)
        {
            try
            {
                using (var message = new MailMessage())
                {
                    // No From is set here, so SmtpClient takes the sender from mailSettings.
                    message.To.Add(email);
                    message.Subject = subject;
                    message.Body = body;
                    message.IsBodyHtml = true;
                    client.Send(message);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ErrorLog("CommonMethods.cs", "SendMails", new { email, subject });
            }
        }

        /// <summary>
        /// Reads UserId's name, image, type, device and privacy settings. When FollowerId is
        /// given it also tells whether UserId blocked FollowerId, whether the two are friends (an
        /// accepted follow either way) and whether UserId follows FollowerId with notifications
        /// on. unReadChat counts the chat messages sent to UserId that are not read yet. Returns
        /// null when the user does not exist or the lookup fails.
        /// </summary>
        public ResponseAccountSettingCommon GetUser(long UserId, long FollowerId = 0)
        {
            try
            {
                using (var context = new GalnoVoContext())
                {
                    var user = context.tblUsers.Where(x => x.UserId == UserId).FirstOrDefault();
                    if (user == null)
                    {
                        return null;
                    }

                    var response = new ResponseAccountSettingCommon();
                    response.UserId = user.UserId;
                    response.UserName = user.UserName;
                    response.ProfileImage = user.ProfileImage;
                    response.UserType = user.UserType ?? 0;
                    response.DeviceToken = user.DeviceToken;
                    response.DeviceType = user.DeviceType ?? 0;

                    var setting = context.tblSettings.Where(x => x.UserId == UserId).FirstOrDefault();
                    if (setting != null)
                    {
                        response.LikeTagGroupId = setting.LikeTagGroupId ?? 0;
                        response.CommentsGroupId = setting.CommentsGroupId ?? 0;
                        response.FollowerRequestGroupId = setting.FollowerRequestGroupId ?? 0;
                        response.Messaging = setting.Messaging ?? 0;
                    }

                    if (FollowerId > 0)
                    {
                        response.IsBlockedByUser = context.tblBlockedUsers.Any(x => x.UserId == UserId && x.BlockedUserId == FollowerId);
                        response.IsFriend = context.tblFollows.Any(x => x.IsFriend == true && x.IsDeleted != true
                                                                     && ((x.UserId == UserId && x.FollowByUserId == FollowerId)
                                                                      || (x.UserId == FollowerId && x.FollowByUserId == UserId)));
                        response.IsNotificationsOn = context.tblFollows.Any(x => x.UserId == FollowerId && x.FollowByUserId == UserId
                                                                              && x.IsNotificationsOn == true && x.IsDeleted != true);
                    }

                    response.unReadChat = context.tblChats.Count(x => x.receiverId == UserId && x.isRead != true);
                    return response;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ErrorLog("CommonMethods.cs", "GetUser", new { UserId, FollowerId });
                return null;
            }
        }

        /// <summary>
        /// Looks the address up with the geocoding service. n counts the attempts already made:
        /// a lookup that throws is tried again until three attempts have failed. Returns null when
        /// the address is not found or every attempt failed.
        /// </summary>
        public RespCordinates GetCordinates(string address, int n)
        {
            try
            {
                MapPoint point = new GoogleLocationService().GetLatLongFromAddress(address);
                if (point == null)
                {
                    return null;
                }
                return new RespCordinates { latitude = point.Latitude, longitude = point.Longitude };
            }
            catch (Exception ex)
            {
                if (n < 2)
                {
                    return GetCordinates(address, n + 1);
                }
                ex.Message.ErrorLog("CommonMethods.cs", "GetCordinates", address);
                return null;
            }
        }
    }
}
