/*
 * Lookup entity for a social media type with code, name and description, linked to per-user social
 * media setting rows.
 */
namespace GalnoVo.Infrastructure
{
    using System.Collections.Generic;
    
    public partial class tblSocialMediaType
    {
        /// <summary>
        /// The collection starts empty so a new type can take rows before saving.
        /// </summary>
        public tblSocialMediaType()
        {
            this.tblUserSocialMediaSettings = new HashSet<tblUserSocialMediaSetting>();
        }
    
        public long SocialMediaTypeId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    
        public virtual ICollection<tblUserSocialMediaSetting> tblUserSocialMediaSettings { get; set; }
    }
}
