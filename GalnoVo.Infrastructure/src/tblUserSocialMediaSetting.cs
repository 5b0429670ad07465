namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblUserSocialMediaSetting
    {
        /// <summary>
        /// Only the key and the link to tblSocialMediaType are mapped. No code reads this table.
        /// </summary>
        public long UserSocialMediaSettingId { get; set; }
        public Nullable<long> SocialMediaTypeId { get; set; }
    
        public virtual tblSocialMediaType tblSocialMediaType { get; set; }
    }
}
