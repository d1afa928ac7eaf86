/*
 * Pairs a login provider name and provider key with a user Guid.
 */
using System;

namespace GALREVAN.Identity.Entities
{
    public class AspNetUserLogin
    {
        public string LoginProvider { get; set; }
        public string ProviderKey { get; set; }
        public Guid UserId { get; set; }
    }
}
