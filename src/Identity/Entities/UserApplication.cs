/*
 * Links a user id to an application id under its own Guid.
 */
using System;

namespace GALREVAN.Identity.Entities
{
    public class UserApplication
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public Guid ApplicationId { get; set; }
    }
}
