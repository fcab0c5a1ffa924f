/*
 * Binds the account form in both directions: the view component fills it from the user record, and
 * the controller receives it on POST. Birthdate travels as dd/MM/yyyy text, and AvatarFile carries
 * an optional uploaded image.
 */
using Microsoft.AspNetCore.Http;
using GALREVAN.Framework.MvcModules;
using System;

namespace GALREVAN.PortalModules.UserAccountInformation.Models
{
    public class UserAccountInformationViewModel : ModuleViewModel
    {
        /// <summary>
        /// Ignored on POST, where the controller replaces it with the signed-in user's id.
        /// </summary>
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }

        public string GroupType { get; set; }
        public Guid? GroupId { get; set; }
        public string GroupName { get; set; }

        public string Birthdate { get; set; }
        public byte? Gender { get; set; }
        public string Address { get; set; }    // Địa chỉ

        public string AvatarUrl { get; set; }
        public IFormFile AvatarFile { get; set; }

    }
}
