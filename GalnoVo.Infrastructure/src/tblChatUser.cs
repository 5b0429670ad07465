/*
 * Entity for a chat user account holding profile fields, group and admin markers, and three
 * collections: two of friend rows and one of messages.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblChatUser
    {
        /// <summary>
        /// All three collections start as empty HashSets, so a new user can gather friend and
        /// message rows with Add before SaveChanges.
        /// </summary>
        public tblChatUser()
        {
            this.tblChatFriends = new HashSet<tblChatFriend>();
            this.tblChatFriends1 = new HashSet<tblChatFriend>();
            this.tblChatMessages = new HashSet<tblChatMessage>();
        }
    
        public long userId { get; set; }
        public string chatId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string password { get; set; }
        public string contactNo { get; set; }
        public string email { get; set; }
        public string designation { get; set; }
        public Nullable<bool> isGroup { get; set; }
        public Nullable<bool> isActive { get; set; }
        public Nullable<int> adminId { get; set; }
        public Nullable<int> chatWith { get; set; }
    
        /// <summary>
        /// Two collections of the same friend type, one for each tblChatUser reference on
        /// tblChatFriend; adding a friendship means choosing the collection for the side being
        /// filled.
        /// </summary>
        public virtual ICollection<tblChatFriend> tblChatFriends { get; set; }
        public virtual ICollection<tblChatFriend> tblChatFriends1 { get; set; }
        public virtual ICollection<tblChatMessage> tblChatMessages { get; set; }
    }
}
