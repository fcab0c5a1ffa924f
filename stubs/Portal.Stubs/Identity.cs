// Stand-in for the portal's identity service (not available here): users and portal setting from the host's settings.
using GALREVAN.Framework.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Identity.Models.UserModels;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALREVAN.Identity.Entities.Enums
{
    public enum UserTypeEnum
    {
        Tenant
    }
}

namespace GALREVAN.Identity.DB.Entities
{
    public class UserDetail
    {
        public DateTime? Birthdate { get; set; }
        public byte? Gender { get; set; }
        public string Address { get; set; }
    }
}

namespace GALREVAN.Identity.Models.UserModels
{
    public class UserModel
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string AvatarUrl { get; set; }
        public Guid? GroupId { get; set; }
        public string GroupName { get; set; }
        public string GroupType { get; set; }
        public UserDetail UserDetail { get; set; }
    }

    public class UserUpdateRequestModel
    {
        public Guid Id { get; set; }
        public string AvatarUrl { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public UserDetail UserDetail { get; set; }
        public UserTypeEnum TypeObj { get; set; }
        public bool IsActive { get; set; }
    }
}

namespace GALREVAN.Identity.Business
{
    public class PortalSetting
    {
        public string AccountProfileEditUrl { get; set; }
    }

    public interface IPortalSettingService
    {
        Task<PortalSetting> GetPortalSetting(Guid applicationId);
    }

    public class PortalSettingService : IPortalSettingService
    {
        private readonly PortalSetting _portalSetting;

        public PortalSettingService(IConfiguration configuration)
        {
            _portalSetting = configuration.GetSection("PortalSetting").Get<PortalSetting>();
        }

        public Task<PortalSetting> GetPortalSetting(Guid applicationId)
        {
            return Task.FromResult(_portalSetting);
        }
    }

    public interface IUserService
    {
        Task<UserModel> FindAsync(Guid applicationId, Guid userId);
        Task<UserModel> UpdateAsync(Guid applicationId, Guid userId, UserUpdateRequestModel model, RequestUser actor);
    }

    public class UserService : IUserService
    {
        private readonly Dictionary<Guid, UserModel> _users;

        public UserService(IConfiguration configuration)
        {
            _users = configuration.GetSection("Users").Get<List<UserModel>>().ToDictionary(user => user.Id);
        }

        public Task<UserModel> FindAsync(Guid applicationId, Guid userId)
        {
            return Task.FromResult(_users.GetValueOrDefault(userId));
        }

        public Task<UserModel> UpdateAsync(Guid applicationId, Guid userId, UserUpdateRequestModel model, RequestUser actor)
        {
            if (_users.TryGetValue(userId, out var user))
            {
                user.AvatarUrl = model.AvatarUrl;
                user.Name = model.Name;
                user.Email = model.Email;
                user.PhoneNumber = model.PhoneNumber;
                user.UserDetail = model.UserDetail;
            }
            return Task.FromResult(user);
        }
    }
}
