/*
 * Entity pairing a user id with a chat id, with no navigation properties.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblDeletedChat
    {
        public long id { get; set; }
        public Nullable<long> userId { get; set; }
        public Nullable<long> chatId { get; set; }
    }
}
